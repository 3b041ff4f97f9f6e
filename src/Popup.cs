using UnityEngine;

/// <summary>
/// A popup that UIController closes with the others (AllPopUpClose). It registers itself with the
/// controller when it starts.
/// </summary>
public class Popup : MonoBehaviour
{
	void Start()
	{
		if (UIController.sInstance != null)
		{
			UIController.sInstance.RegisterPopup(this);
		}
	}

	/// <summary>
	/// Hides the popup. A popup destroyed since it registered is skipped.
	/// </summary>
	public void Close()
	{
		if (this == null)
		{
			return;
		}
		gameObject.SetActive(false);
	}
}
