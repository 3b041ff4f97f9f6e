// Stand-in for Unity's Mesh and MeshFilter: vertices, uv and colours are held (the colliders and renderers read the box).
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int vertexCount { get { return vertices.Length; } }

		/// The box around the vertices, in the mesh's space.
		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				var b = new Bounds(vertices[0], Vector3.zero);
				foreach (var v in vertices) b.Encapsulate(v);
				return b;
			}
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		bool m_OwnMesh;

		/// As Unity: the first read gives this filter its own copy of the shared mesh (a new mesh when there is none).
		public Mesh mesh
		{
			get
			{
				if (!m_OwnMesh || sharedMesh == null)
				{
					var m = new Mesh();
					if (sharedMesh != null)
					{
						m.name = sharedMesh.name;
						m.vertices = (Vector3[])sharedMesh.vertices.Clone();
						m.uv = (Vector2[])sharedMesh.uv.Clone();
						m.colors = (Color[])sharedMesh.colors.Clone();
					}
					sharedMesh = m;
					m_OwnMesh = true;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; m_OwnMesh = true; }
		}
	}
}
