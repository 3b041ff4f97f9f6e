// Stand-in for Unity's Physics and RaycastHit: rays and capsule sweeps against the world boxes of the enabled colliders of active objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = -1;

		/// The nearest hit; a collider the ray starts inside is not hit (as in Unity).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		/// Every hit, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (var c in Colliders(layerMask))
			{
				float enter, exit;
				if (!Slab(ray.origin, ray.direction, c.bounds, 0f, out enter, out exit) || enter < 0f || enter > maxDistance) continue;
				hits.Add(Hit(c, ray.GetPoint(enter), enter));
			}
			return Sorted(hits);
		}

		/// A capsule from point1 to point2 of the given radius swept along direction: the segment is sampled and each sample's
		/// ray tested against the boxes grown by the radius. Colliders the capsule overlaps at the start get distance 0.
		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var dir = direction.normalized;
			float len = (point2 - point1).magnitude;
			int steps = Mathf.Clamp(Mathf.CeilToInt(len / Mathf.Max(radius, 0.01f)), 1, 64);
			var hits = new List<RaycastHit>();
			foreach (var c in Colliders(layerMask))
			{
				var box = c.bounds;
				float best = float.PositiveInfinity; Vector3 at = Vector3.zero;
				for (int i = 0; i <= steps; i++)
				{
					var o = Vector3.Lerp(point1, point2, (float)i / steps);
					float enter, exit;
					if (!Slab(o, dir, box, radius, out enter, out exit)) continue;
					float d = Mathf.Max(enter, 0f);
					if (d < best) { best = d; at = o + dir * d; }
				}
				if (!float.IsPositiveInfinity(best) && best <= maxDistance) hits.Add(Hit(c, at, best));
			}
			return Sorted(hits);
		}

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (var c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 center, size;
				if (c.LocalBox(out center, out size)) yield return c;
			}
		}

		static RaycastHit Hit(Collider c, Vector3 point, float distance)
		{
			return new RaycastHit { collider = c, point = point, distance = distance, textureCoord = c.TextureCoordAt(point) };
		}

		static RaycastHit[] Sorted(List<RaycastHit> hits)
		{
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		/// Ray (origin o, direction d) against the box grown by `grow`: the entry and exit distances; false when it misses
		/// or the box is behind.
		static bool Slab(Vector3 o, Vector3 d, Bounds box, float grow, out float enter, out float exit)
		{
			Vector3 lo = box.min, hi = box.max;
			enter = float.NegativeInfinity; exit = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float l = lo[i] - grow, h = hi[i] + grow;
				if (Math.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < l || o[i] > h) return false;
					continue;
				}
				float t1 = (l - o[i]) / d[i], t2 = (h - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				enter = Math.Max(enter, t1);
				exit = Math.Min(exit, t2);
				if (enter > exit) return false;
			}
			return exit >= 0f;
		}
	}

	/// What a ray or sweep hit.
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Vector2 textureCoord { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
}
