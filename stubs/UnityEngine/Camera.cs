// Stand-in for Unity's Camera: an orthographic projection from orthographicSize, the Screen size and the camera's transform.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;      // only the orthographic projection is modelled
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		/// The enabled camera of an active object tagged "MainCamera", else the first enabled one.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (var c in FindObjectsOfType<Camera>())
				{
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

		// camera space: x right, y up, z forward (the distance from the camera), as Unity's screen z
		Vector3 ToWorld(float nx, float ny, float z)
		{
			var local = new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, z);
			return transform.position + transform.rotation * local;
		}
		Vector3 ToLocal(Vector3 world)
		{
			return Quaternion.Inverse(transform.rotation) * (world - transform.position);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return ToWorld(p.x / pixelWidth * 2f - 1f, p.y / pixelHeight * 2f - 1f, p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			return ToWorld(p.x * 2f - 1f, p.y * 2f - 1f, p.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var l = ToLocal(p);
			return new Vector3((l.x / (orthographicSize * aspect) + 1f) * 0.5f, (l.y / orthographicSize + 1f) * 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var v = WorldToViewportPoint(p);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		/// From the point on the near plane, along the camera's forward axis.
		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.rotation * new Vector3(0f, 0f, 1f));
		}
	}
}
