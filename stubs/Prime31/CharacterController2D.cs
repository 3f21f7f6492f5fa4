// Stand-in for Prime31's CharacterController2D, written from its callers: moves its box and stops at solid colliders.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class CharacterController2D : MonoBehaviour
	{
		const float Skin = 0.0001f;

		public event Action<RaycastHit2D> onControllerCollidedEvent;
		public event Action<Collider2D> onTriggerEnterEvent;
		public event Action<Collider2D> onTriggerExitEvent;

		public LayerMask platformMask = 0;
		public LayerMask oneWayPlatformMask = 0;
		public bool ignoreOneWayPlatformsThisFrame;
		public Vector3 velocity;
		public bool isGrounded { get; private set; }

		/// <summary>Moves along x, then y, each as far as the first solid collider in the way allows.</summary>
		public void move(Vector3 deltaMovement)
		{
			BoxCollider2D own = GetComponent<BoxCollider2D>();
			Vector3 start = transform.position;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			isGrounded = false;
			float dx = Sweep(own, 0, deltaMovement.x, hits);
			transform.position = start + new Vector3(dx, 0f);
			float dy = Sweep(own, 1, deltaMovement.y, hits);
			transform.position = start + new Vector3(dx, dy);
			ignoreOneWayPlatformsThisFrame = false;
			if (Time.deltaTime > 0f) velocity = new Vector3(dx, dy) / Time.deltaTime;
			foreach (RaycastHit2D hit in hits) if (onControllerCollidedEvent != null) onControllerCollidedEvent(hit);
		}

		/// <summary>
		/// This sweeps axis-aligned boxes only, so slopes block like walls. Prime31's ray-based
		/// controller walks up and down slopes within its slope limit.
		/// </summary>
		float Sweep(BoxCollider2D own, int axis, float distance, List<RaycastHit2D> hits)
		{
			if (distance == 0f) return 0f;
			Box b = own.box;
			float room = Math.Abs(distance);
			Collider2D stop = null;
			foreach (Collider2D c in Physics2D.Active())
			{
				if (c.isTrigger || c.owner == own.owner) continue;
				int bit = 1 << c.owner.layer;
				bool solid = (platformMask & bit) != 0;
				bool oneWay = !solid && (oneWayPlatformMask & bit) != 0 && axis == 1 && distance < 0f && !ignoreOneWayPlatformsThisFrame;
				if (!solid && !oneWay) continue;
				Box o = c.box;
				int across = 1 - axis;
				if (b.Min(across) >= o.Max(across) - Skin || b.Max(across) <= o.Min(across) + Skin) continue;
				float gap = distance > 0f ? o.Min(axis) - b.Max(axis) : b.Min(axis) - o.Max(axis);
				if (gap < -Skin) continue;
				gap = Math.Max(gap, 0f);
				if (gap <= room) { room = gap; stop = c; }
			}
			if (stop == null) return distance;
			if (axis == 1 && distance < 0f) isGrounded = true;
			float sign = Math.Sign(distance);
			hits.Add(new RaycastHit2D { collider = stop, normal = axis == 0 ? new Vector2(-sign, 0f) : new Vector2(0f, -sign), distance = room });
			return sign * room;
		}

		void OnTriggerEnter2D(Collider2D col) { if (onTriggerEnterEvent != null) onTriggerEnterEvent(col); }
		void OnTriggerExit2D(Collider2D col) { if (onTriggerExitEvent != null) onTriggerExitEvent(col); }
	}
}
