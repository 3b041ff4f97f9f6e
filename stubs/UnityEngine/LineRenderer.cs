// Stand-in for Unity's LineRenderer: holds its points and widths; nothing is drawn.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public float startWidth = 1f, endWidth = 1f;

		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}
}
