using UnityEngine;

/// <summary>
/// A line of tutorials run one after the other; it saves the line's progress and owns the two
/// tutorial arrows (one on the UI, one on the field).
/// </summary>
public class TutorialLine : MonoBehaviour
{
	/// <summary>
	/// True while the tutorials are stopped.
	/// </summary>
	public static bool StopTutorial;
	/// <summary>
	/// True while the news is shown; tutorial dialogs wait for it.
	/// </summary>
	public static bool StopTutorialByNews;

	public TutorialController Controller;

	/// <summary>
	/// Name of the line (the key its progress is saved under).
	/// </summary>
	public string GetLineName()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// The tutorial is done; the line goes on with the next one.
	/// </summary>
	public void CompleteTutorial(TutorialBase tutorial)
	{
		throw new System.NotImplementedException();
	}

	public TutorialArrowObject GetUIArrow()
	{
		throw new System.NotImplementedException();
	}

	public TutorialArrowObject GetGameArrow()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Shows the UI arrow at position under parent, turned by rotate.
	/// </summary>
	public void ActiveUIArrow(Vector3 position, Quaternion rotate, Transform parent)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Shows the UI arrow at position under parent and returns it.
	/// </summary>
	public GameObject ActiveUIArrow(Vector3 position, Transform parent)
	{
		throw new System.NotImplementedException();
	}

	public void DeactiveUIArrow()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Shows the field arrow at position (under parent when given).
	/// </summary>
	public void ActiveGameArrow(Vector3 position, Quaternion rotate, Transform parent)
	{
		throw new System.NotImplementedException();
	}

	public void DeactiveGameArrow()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Shows the field arrow over target, moved by offset.
	/// </summary>
	public void ActiveArrowOnField(Transform target, Vector3 offset)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Shows the arrow on the shop button and returns the button.
	/// </summary>
	public Transform ActiveArrowOnShopButton()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Shows the arrow on the item itemName of the popup and returns the item.
	/// </summary>
	public Transform ActiveArrowOnPopupItem(Tutorial.PopupType type, string itemName)
	{
		throw new System.NotImplementedException();
	}

	public void ActiveArrowOnFacilityPopupCookButton()
	{
		throw new System.NotImplementedException();
	}

	public void ActiveArrowOnAssistButtonDecide()
	{
		throw new System.NotImplementedException();
	}
}
