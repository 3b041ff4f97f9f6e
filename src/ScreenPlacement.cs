/*
 * Pins this object's transform to a screen-relative anchor. Reposition turns the horizontal and
 * vertical alignment into a viewport point, converts it to world space through m_Camera, adds
 * m_ScreenPosition as an offset and writes the result to the transform. Awake places it once.
 * Update repeats it whenever it runs outside play mode, and in play mode only when updateAlways is
 * set.
 */
using UnityEngine;


[ExecuteInEditMode]
public class ScreenPlacement : MonoBehaviour
{
	public Camera m_Camera;

	public ScreenPlacement.HORIZONTAL_ALIGN m_HorizontalState;

	public ScreenPlacement.VERTICAL_ALIGN m_VerticalState;

	public Vector3 m_ScreenPosition;

	public bool m_UICameraFlag;

	public Vector3 m_DefaultPosition;

	private Vector2 m_ScreenSize;

	private Vector3 m_ViewportPosition;

	private Vector3 m_WorldPosition;

	[SerializeField]
	private bool updateAlways;

	[SerializeField]
	private bool enabledZ = true;

	public enum HORIZONTAL_ALIGN
	{
		NONE,
		SCREEN_LEFT,
		SCREEN_RIGHT,
		SCREEN_CENTER
	}

	public enum VERTICAL_ALIGN
	{
		NONE,
		SCREEN_TOP,
		SCREEN_BOTTOM,
		SCREEN_CENTER
	}

	protected void Awake()
	{
		this.Reposition();
	}

	public void Reposition()
	{
		float x = 0f;
		float y = 0f;
		// NONE leaves x (and y below) at 0, which places the anchor the same as SCREEN_LEFT or
		// SCREEN_BOTTOM.
		switch (this.m_HorizontalState)
		{
		case ScreenPlacement.HORIZONTAL_ALIGN.SCREEN_LEFT:
			x = 0f;
			break;
		case ScreenPlacement.HORIZONTAL_ALIGN.SCREEN_RIGHT:
			x = 1f;
			break;
		case ScreenPlacement.HORIZONTAL_ALIGN.SCREEN_CENTER:
			x = 0.5f;
			break;
		}
		switch (this.m_VerticalState)
		{
		case ScreenPlacement.VERTICAL_ALIGN.SCREEN_BOTTOM:
			y = 0f;
			break;
		case ScreenPlacement.VERTICAL_ALIGN.SCREEN_TOP:
			y = 1f;
			break;
		case ScreenPlacement.VERTICAL_ALIGN.SCREEN_CENTER:
			y = 0.5f;
			break;
		}
		// With no camera assigned, a GameObject named UICamera is looked up only when
		// m_UICameraFlag is set. Otherwise, or if no camera is found, the transform is left where
		// it is.
		if (this.m_Camera == null)
		{
			if (this.m_UICameraFlag)
			{
				GameObject uiCamera = GameObject.Find("UICamera");
				if (uiCamera != null)
				{
					this.m_Camera = uiCamera.GetComponent<Camera>();
				}
				if (this.m_Camera == null)
				{
					return;
				}
			}
			else
			{
				return;
			}
		}
		this.m_ViewportPosition = new Vector3(x, y, 0f);
		this.m_WorldPosition = this.m_Camera.ViewportToWorldPoint(this.m_ViewportPosition);
		if (this.enabledZ)
		{
			// Example: SCREEN_RIGHT, SCREEN_TOP and m_ScreenPosition (-20, -30, 10) give the world
			// point of viewport (1, 1) shifted by (-20, -30), with z = 10 - 500 = -490. Without
			// enabledZ the current z is kept.
			this.m_DefaultPosition = new Vector3(this.m_WorldPosition.x + this.m_ScreenPosition.x, this.m_WorldPosition.y + this.m_ScreenPosition.y, this.m_ScreenPosition.z - 500f);
		}
		else
		{
			this.m_DefaultPosition = new Vector3(this.m_WorldPosition.x + this.m_ScreenPosition.x, this.m_WorldPosition.y + this.m_ScreenPosition.y, base.transform.position.z);
		}
		base.transform.position = this.m_DefaultPosition;
	}

	protected void Update()
	{
		if (!Application.isPlaying || this.updateAlways)
		{
			this.Reposition();
		}
	}
}
