// Stand-in for Unity's physics: colliders are axis-aligned boxes (rotation and scale ignored), with
// ray and sphere casts and trigger overlaps. Leaves out rigidbodies, forces, meshes, layers and
// CharacterController.Move.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;

		internal virtual Vector3 offset { get { return Vector3.zero; } }
		internal virtual Vector3 half { get { return Vector3.zero; } }
		internal Vector3 min { get { return transform.position + offset - half; } }
		internal Vector3 max { get { return transform.position + offset + half; } }

		internal bool Overlaps(Collider other)
		{
			Vector3 a = min, b = max, c = other.min, d = other.max;
			return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y && a.z < d.z && c.z < b.z;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = new Vector3(1, 1, 1);

		internal override Vector3 offset { get { return center; } }
		internal override Vector3 half { get { return size * 0.5f; } }
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		public Vector3 center = Vector3.zero;

		internal override Vector3 offset { get { return center; } }
		internal override Vector3 half { get { return new Vector3(radius, height / 2, radius); } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			return SphereCastAll(origin, 0f, direction, maxDistance);
		}

		/// <summary>The ray against each box grown by radius; nearest first.</summary>
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance)
		{
			direction = direction.normalized;
			var hits = new List<RaycastHit>();
			Vector3 grow = new Vector3(radius, radius, radius);
			foreach (Collider box in Host.All<Collider>())
			{
				Vector3 min = box.min, max = box.max, lo = min - grow, hi = max + grow;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				int side = -1;
				bool miss = false;
				for (int axis = 0; axis < 3; axis++)
				{
					float o = Get(origin, axis), d = Get(direction, axis), l = Get(lo, axis), h = Get(hi, axis);
					if (d == 0)
					{
						miss |= o < l || o > h;
						continue;
					}
					float near = Math.Min((l - o) / d, (h - o) / d), far = Math.Max((l - o) / d, (h - o) / d);
					if (near > enter) { enter = near; side = axis; }
					exit = Math.Min(exit, far);
				}
				// Boxes missed, behind, beyond reach or already around the start are left out.
				if (miss || side < 0 || enter < 0 || enter > exit || enter > maxDistance)
					continue;
				Vector3 centre = origin + direction * enter;
				Vector3 normal = Vector3.zero;
				Set(ref normal, side, -Math.Sign(Get(direction, side)));
				Vector3 point = centre;
				for (int axis = 0; axis < 3; axis++)
					Set(ref point, axis, Math.Clamp(Get(centre, axis), Get(min, axis), Get(max, axis)));
				hits.Add(new RaycastHit { collider = box, point = point, normal = normal, distance = enter });
			}
			// Sorted nearest first here; Unity's RaycastAll and SphereCastAll return their hits in
			// no set order.
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

		static void Set(ref Vector3 v, int axis, float value)
		{
			if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value;
		}
	}
}
