// Stands in for ex2D's exPlane: a rectangle of the 2D mesh (size, anchor, offset); nothing is drawn.
using UnityEngine;

public class exPlane : MonoBehaviour
{
	// Where the rectangle sits relative to the transform.
	public enum Anchor
	{
		TopLeft = 0,
		TopCenter,
		TopRight,
		MidLeft,
		MidCenter,
		MidRight,
		BotLeft,
		BotCenter,
		BotRight,
	}

	public Anchor anchor = Anchor.MidCenter;
	public Vector2 offset = Vector2.zero;
	public float width = 0f;
	public float height = 0f;
	public Camera renderCamera;

	MeshFilter m_MeshFilter;

	// ex2D requires a MeshFilter on the object: taken from it, or added.
	public MeshFilter meshFilter
	{
		get
		{
			if (m_MeshFilter == null)
			{
				m_MeshFilter = GetComponent<MeshFilter>();
				if (m_MeshFilter == null) m_MeshFilter = gameObject.AddComponent<MeshFilter>();
			}
			return m_MeshFilter;
		}
	}

	// Centre of the rectangle in local space, from anchor and offset (before the sprite's scale).
	public Vector2 GetLocalCenter(float w, float h)
	{
		int col = (int)anchor % 3, row = (int)anchor / 3;
		float x = col == 0 ? w * 0.5f : (col == 2 ? -w * 0.5f : 0f);
		float y = row == 0 ? -h * 0.5f : (row == 2 ? h * 0.5f : 0f);
		return new Vector2(x + offset.x, y + offset.y);
	}

	// Applies pending changes to the mesh; nothing is drawn here, so there is nothing to rebuild.
	public virtual void Commit() { }
}
