// Stand-in for Unity's Renderer and MeshRenderer: holds enabled and materials; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool m_OwnMaterial;

		/// Visible while enabled on an active object (no camera culling here).
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		/// As Unity: the first read makes this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!m_OwnMaterial && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); m_OwnMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; m_OwnMaterial = true; }
		}

		/// The world box of the MeshFilter's mesh on the object (a point at its position when there is none).
		public Bounds bounds
		{
			get
			{
				var f = GetComponent<MeshFilter>();
				var m = f != null ? f.sharedMesh : null;
				if (m == null || m.vertices.Length == 0) return new Bounds(transform.position, Vector3.zero);
				var b = m.bounds;
				return Collider.WorldBox(transform, b.center, b.size);
			}
		}
	}

	public class MeshRenderer : Renderer { }
}
