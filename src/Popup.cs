using UnityEngine;

/// <summary>
/// A popup that UIController closes with the others (RegisterPopup).
/// </summary>
public class Popup : MonoBehaviour
{
	public void Close()
	{
		throw new System.NotImplementedException();
	}
}
