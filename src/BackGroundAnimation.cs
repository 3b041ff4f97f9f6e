using UnityEngine;

/// <summary>
/// Dims the screen behind an open dialog.
/// </summary>
public class BackGroundAnimation : MonoBehaviour
{
	public static BackGroundAnimation sInstance;

	public void SetBg(bool isOn)
	{
		throw new System.NotImplementedException();
	}
}
