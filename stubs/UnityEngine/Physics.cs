// Stand-in of the Unity engine, not the engine itself: box colliders as axis-aligned boxes and the
// ray casts that the game's scripts call.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public virtual Bounds bounds => new Bounds(transform.position, new Vector3());
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = new Vector3(1, 1, 1);

		public override Bounds bounds => new Bounds(transform.position + center, size);
	}

	public struct RaycastHit
	{
		public Collider collider;

		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance);

		/// <summary>The nearest box within the distance; a box that holds the origin is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				Vector3 lo = box.bounds.min, hi = box.bounds.max;
				float[] min = { lo.x, lo.y, lo.z }, max = { hi.x, hi.y, hi.z };
				float enter = float.MinValue, exit = float.MaxValue;
				for (int axis = 0; axis < 3; axis++)
				{
					float t1 = (min[axis] - o[axis]) / d[axis], t2 = (max[axis] - o[axis]) / d[axis];
					if (float.IsNaN(t1) || float.IsNaN(t2))
						t1 = t2 = float.NegativeInfinity;
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter > 0 && enter <= exit && enter <= maxDistance)
				{
					maxDistance = enter;
					hitInfo.collider = box;
				}
			}
			return hitInfo.collider != null;
		}
	}
}
