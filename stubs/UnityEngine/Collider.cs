// Stand-in for Unity's Collider, BoxCollider and MeshCollider: a shape in the object's space whose world box Physics tests.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;

		/// The world axis-aligned box of the shape (a point at the object's position when it has no shape).
		public Bounds bounds
		{
			get
			{
				Vector3 c, s;
				if (!LocalBox(out c, out s)) return new Bounds(transform.position, Vector3.zero);
				return WorldBox(transform, c, s);
			}
		}

		/// The shape as a box in the object's space; false when there is none.
		internal virtual bool LocalBox(out Vector3 center, out Vector3 size) { center = size = Vector3.zero; return false; }
		/// RaycastHit.textureCoord at a world point of the shape (Unity gives it for mesh colliders only).
		internal virtual Vector2 TextureCoordAt(Vector3 worldPoint) { return Vector2.zero; }

		internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 e = size * 0.5f;
			var b = new Bounds(t.TransformPoint(center - e), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override bool LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; return true; }
	}

	/// Its shape is sharedMesh, else the mesh of the object's MeshFilter (the box around the vertices).
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		Mesh Shape()
		{
			if (sharedMesh != null) return sharedMesh;
			var f = GetComponent<MeshFilter>();
			return f != null ? f.sharedMesh : null;
		}

		internal override bool LocalBox(out Vector3 c, out Vector3 s)
		{
			var m = Shape();
			if (m == null || m.vertices.Length == 0) { c = s = Vector3.zero; return false; }
			var b = m.bounds;
			c = b.center; s = b.size;
			return true;
		}

		/// Where the point falls in the mesh's x/y extent, mapped onto the extent of its uv (a sprite quad's atlas area).
		internal override Vector2 TextureCoordAt(Vector3 worldPoint)
		{
			var m = Shape();
			if (m == null || m.vertices.Length == 0) return Vector2.zero;
			var b = m.bounds;
			var p = transform.InverseTransformPoint(worldPoint);
			float fx = b.size.x > 0f ? (p.x - b.min.x) / b.size.x : 0f;
			float fy = b.size.y > 0f ? (p.y - b.min.y) / b.size.y : 0f;
			var uv = m.uv;
			if (uv.Length != m.vertices.Length) return new Vector2(fx, fy);
			Vector2 lo = uv[0], hi = uv[0];
			foreach (var u in uv) { lo = Vector2.Min(lo, u); hi = Vector2.Max(hi, u); }
			return new Vector2(lo.x + (hi.x - lo.x) * fx, lo.y + (hi.y - lo.y) * fy);
		}
	}
}
