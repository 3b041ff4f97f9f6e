using UnityEngine;

/// <summary>
/// The buoy of the fishery, shown while the boat is away from it.
/// </summary>
public class Buoy : MonoBehaviour
{
	public void Show()
	{
		if (!gameObject.activeSelf) gameObject.SetActive(true);
	}

	public void Hide()
	{
		if (gameObject.activeSelf) gameObject.SetActive(false);
	}
}
