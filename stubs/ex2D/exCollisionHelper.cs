// Stands in for ex2D's exCollisionHelper: keeps the BoxCollider sized to the plane while autoResizeCollision is on.
using UnityEngine;

public class exCollisionHelper : MonoBehaviour
{
	public exPlane plane;
	public bool autoResizeCollision = true;

	void LateUpdate()
	{
		if (!autoResizeCollision) return;
		if (plane == null) plane = GetComponent<exPlane>();
		if (plane == null || plane.width <= 0f || plane.height <= 0f) return;
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector2 s = Vector2.one;
		exSpriteBase sb = plane as exSpriteBase;
		if (sb != null) s = new Vector2(Mathf.Abs(sb.scale.x), Mathf.Abs(sb.scale.y));
		float w = plane.width * s.x, h = plane.height * s.y;
		Vector2 c = plane.GetLocalCenter(w, h);
		box.size = new Vector3(w, h, box.size.z);
		box.center = new Vector3(c.x, c.y, box.center.z);
	}
}
