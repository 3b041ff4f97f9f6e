/*
 * Shows or hides every child of this shelf depending on how far its vertical position, summed with
 * its parent's, lies from zero, compared with the orthographic size of the camera from
 * UICamera.Get plus mergin. The check runs each LateUpdate, but child activity is only touched
 * when visibility or child count has changed.
 */
using UnityEngine;


public class Shelf : MonoBehaviour
{
	[SerializeField]
	private float mergin = 400f;

	private int beforeChildCount = -1;

	private float cameraPositionY;

	private float inCameraSize;

	private bool beforeActive;

	private void Awake()
	{
		Camera camera = UICamera.Get();
		this.inCameraSize = camera.orthographicSize + this.mergin;
	}

	private void LateUpdate()
	{
		this._SetChildActive(this._IsVisiable());
	}

	private bool _IsVisiable()
	{
		float y = base.transform.parent.localPosition.y + base.transform.localPosition.y;
		// Example: orthographicSize 480 and mergin 400 give 880, so y = -900 hides the children
		// and y = 500 shows them.
		return Mathf.Abs(y) < this.inCameraSize;
	}

	private void _SetChildActive(bool active)
	{
		if (active == this.beforeActive && base.transform.childCount == this.beforeChildCount)
		{
			return;
		}
		this.beforeActive = active;
		this.beforeChildCount = base.transform.childCount;
		foreach (object obj in base.transform)
		{
			Transform transform = (Transform)obj;
			GameObject gameObject = transform.gameObject;
			if (gameObject.activeSelf ^ active)
			{
				gameObject.SetActive(active);
			}
		}
	}

	public void ForceSetChildActive()
	{
		// Resetting the cached state makes the next LateUpdate reapply activity, unless the result
		// is inactive and there are no children.
		this.beforeActive = false;
		this.beforeChildCount = 0;
	}
}
