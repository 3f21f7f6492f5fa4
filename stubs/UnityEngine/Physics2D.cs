// Stand-in for Unity's 2D physics: box colliders, line casts, trigger messages and falling rigid bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	internal struct Box
	{
		public float xMin, yMin, xMax, yMax;
		public float Min(int axis) { return axis == 0 ? xMin : yMin; }
		public float Max(int axis) { return axis == 0 ? xMax : yMax; }
		public bool Overlaps(Box o) { return xMin < o.xMax && o.xMin < xMax && yMin < o.yMax && o.yMin < yMax; }
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		internal abstract Box box { get; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
		public Vector2 offset;

		/// <summary>
		/// The box ignores the transform's rotation, which Unity's BoxCollider2D follows.
		/// </summary>
		internal override Box box
		{
			get
			{
				Transform t = transform;
				Vector3 p = t.position, s = t.lossyScale;
				float cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
				float hx = size.x * Math.Abs(s.x) / 2f, hy = size.y * Math.Abs(s.y) / 2f;
				return new Box { xMin = cx - hx, xMax = cx + hx, yMin = cy - hy, yMax = cy + hy };
			}
		}
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public float gravityScale = 1f;
		public Vector2 velocity;
		public float angularVelocity;
		Vector2 force;
		float torque;

		public void AddForce(Vector2 value) { force = force + value; }
		public void AddTorque(float value) { torque += value; }

		/// <summary>
		/// Bodies only move here: there is no mass, force and torque act as accelerations, and
		/// bodies pass through solid colliders instead of stopping.
		/// </summary>
		internal void Step(float dt)
		{
			velocity = velocity + (Physics2D.gravity * gravityScale + force) * dt;
			angularVelocity += torque * dt;
			force = new Vector2(0f, 0f);
			torque = 0f;
			transform.position += (Vector3)(velocity * dt);
			transform.Rotate(0f, 0f, angularVelocity * dt * 180f / (float)Math.PI);
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point, normal;
		public float fraction, distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		internal static readonly HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

		internal static List<Collider2D> Active()
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (Collider2D c in Engine.colliders) if (c.enabled && c.owner.activeInHierarchy) list.Add(c);
			return list;
		}

		/// <summary>The nearest collider on the line whose layer is in the mask, triggers included; a start inside a box hits it at fraction 0.</summary>
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			RaycastHit2D best = new RaycastHit2D();
			float bestT = float.MaxValue;
			Vector2 d = end - start;
			foreach (Collider2D c in Active())
			{
				if ((layerMask & (1 << c.owner.layer)) == 0) continue;
				Box b = c.box;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				Vector2 normal = new Vector2(-Math.Sign(d.x), -Math.Sign(d.y));
				bool miss = false;
				for (int axis = 0; axis < 2 && !miss; axis++)
				{
					float s = axis == 0 ? start.x : start.y, v = axis == 0 ? d.x : d.y;
					if (v == 0f) { miss = s < b.Min(axis) || s > b.Max(axis); continue; }
					float t1 = (b.Min(axis) - s) / v, t2 = (b.Max(axis) - s) / v;
					if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
					if (t1 > enter) { enter = t1; normal = axis == 0 ? new Vector2(-Math.Sign(v), 0f) : new Vector2(0f, -Math.Sign(v)); }
					exit = Math.Min(exit, t2);
				}
				if (miss || enter > exit || exit < 0f || enter > 1f) continue;
				float f = Math.Max(enter, 0f);
				if (f < bestT)
				{
					bestT = f;
					best = new RaycastHit2D { collider = c, point = start + d * f, normal = normal, fraction = f, distance = d.magnitude * f };
				}
			}
			return best;
		}

		// After the frame's updates: bodies fall, then trigger pairs that start or end overlapping get their messages.
		internal static void Step()
		{
			foreach (GameObject g in Engine.live.ToList())
			{
				Rigidbody2D body = g.GetComponent<Rigidbody2D>();
				if (body != null && !body.isKinematic && g.activeInHierarchy) body.Step(Time.deltaTime);
			}
			List<Collider2D> list = Active();
			Box[] boxes = list.Select(c => c.box).ToArray();
			bool[] bodies = list.Select(c => c.owner.GetComponent<Rigidbody2D>() != null).ToArray();
			HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < list.Count; i++)
				for (int j = i + 1; j < list.Count; j++)
				{
					Collider2D a = list[i], b = list[j];
					// Only trigger enter and exit are sent; Unity also sends OnTriggerStay2D and
					// collision messages for solid pairs.
					if ((!a.isTrigger && !b.isTrigger) || (!bodies[i] && !bodies[j]) || !boxes[i].Overlaps(boxes[j])) continue;
					if (Engine.Within(a.owner.transform, b.owner.transform) || Engine.Within(b.owner.transform, a.owner.transform)) continue;
					now.Add(a.id < b.id ? Tuple.Create(a, b) : Tuple.Create(b, a));
				}
			foreach (Tuple<Collider2D, Collider2D> p in now.Where(p => !touching.Contains(p)).ToList()) Tell(p, "OnTriggerEnter2D");
			foreach (Tuple<Collider2D, Collider2D> p in touching.Where(p => !now.Contains(p)).ToList()) Tell(p, "OnTriggerExit2D");
			touching.Clear();
			touching.UnionWith(now);
		}

		// Colliders about to be destroyed tell their exits first, while they can still be read, as Unity's callbacksOnDisable does.
		internal static void Leave(List<Object> dying)
		{
			Func<Collider2D, bool> going = c => dying.Any(o => o == c || (o is GameObject && Engine.Within(c.owner.transform, ((GameObject)o).transform)));
			foreach (Tuple<Collider2D, Collider2D> p in touching.Where(p => going(p.Item1) || going(p.Item2)).ToList())
			{
				touching.Remove(p);
				Tell(p, "OnTriggerExit2D");
			}
		}

		static void Tell(Tuple<Collider2D, Collider2D> pair, string message)
		{
			Tell(pair.Item1, pair.Item2, message);
			Tell(pair.Item2, pair.Item1, message);
		}

		static void Tell(Collider2D to, Collider2D other, string message)
		{
			if (to.destroyed || to.owner.doomed) return;
			foreach (Component c in to.owner.components.ToList())
				if (c is MonoBehaviour) Engine.Send((MonoBehaviour)c, message, other);
		}
	}
}
