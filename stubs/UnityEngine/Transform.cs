// Stand-in for Unity's Transform: 2D position, scale and rotation about z in a parent hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 local;
		internal Vector3 scale = new Vector3(1f, 1f, 1f);
		internal float angle;
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		float worldAngle { get { return angle + (parentTransform == null ? 0f : parentTransform.worldAngle); } }
		public Vector3 eulerAngles { get { return new Vector3(0f, 0f, (worldAngle % 360f + 360f) % 360f); } }
		public Vector3 lossyScale { get { return parentTransform == null ? scale : Multiply(parentTransform.lossyScale, scale); } }

		public Vector3 position
		{
			get
			{
				if (parentTransform == null) return local;
				Vector3 s = parentTransform.lossyScale;
				return parentTransform.position + Turn(new Vector3(s.x * local.x, s.y * local.y, local.z), parentTransform.worldAngle);
			}
			set
			{
				if (parentTransform == null) { local = value; return; }
				Vector3 v = Turn(value - parentTransform.position, -parentTransform.worldAngle);
				Vector3 s = parentTransform.lossyScale;
				local = new Vector3(v.x / s.x, v.y / s.y, v.z);
			}
		}

		// Setting the parent keeps the world position, as Unity does.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// The x and y angles are ignored, unlike Unity.
		/// </summary>
		public void Rotate(float xAngle, float yAngle, float zAngle) { angle += zAngle; }
		public void Translate(Vector3 translation) { position += Turn(translation, worldAngle); }

		static Vector3 Multiply(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		static Vector3 Turn(Vector3 v, float degrees)
		{
			double r = degrees * Math.PI / 180.0;
			float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}
	}
}
