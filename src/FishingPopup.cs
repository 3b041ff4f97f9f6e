using UnityEngine;

/// <summary>
/// The popup of the fishing point.
/// </summary>
public class FishingPopup : MonoBehaviour
{
	/// <summary>
	/// True while the popup is open.
	/// </summary>
	public static bool IsActive;
}
