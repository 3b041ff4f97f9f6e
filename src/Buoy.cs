using UnityEngine;

/// <summary>
/// The buoy of the fishery; it hides while the boat is near.
/// </summary>
public class Buoy : MonoBehaviour
{
	public void Show()
	{
		throw new System.NotImplementedException();
	}

	public void Hide()
	{
		throw new System.NotImplementedException();
	}
}
