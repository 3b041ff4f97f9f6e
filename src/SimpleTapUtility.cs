using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds taps on the objects that the given cameras see: a touch or click that begins on an object's
/// collider sends it "TapAction" (the first camera in the order added that hits wins).
/// </summary>
public class SimpleTapUtility
{
	private List<Camera> m_Cameras = new List<Camera>();

	public void AddCamera(Camera camera)
	{
		if (camera != null)
		{
			m_Cameras.Add(camera);
		}
	}

	/// <summary>
	/// Called every frame.
	/// </summary>
	public void CheckTouch()
	{
		Vector3 position;
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase != TouchPhase.Began)
			{
				return;
			}
			position = touch.position;
		}
		else if (Input.GetMouseButtonDown(0))
		{
			position = Input.mousePosition;
		}
		else
		{
			return;
		}
		foreach (Camera camera in m_Cameras)
		{
			RaycastHit hit;
			if (camera != null && Physics.Raycast(camera.ScreenPointToRay(position), out hit))
			{
				hit.transform.SendMessage("TapAction", SendMessageOptions.DontRequireReceiver);
				return;
			}
		}
	}
}
