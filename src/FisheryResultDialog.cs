using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The catch of a fishery trip (UIController.m_FisheryResultPopUp): each fish with its count; any
/// button closes it and the trip ends (the boat is free for the next one).
/// </summary>
public class FisheryResultDialog : DialogBase
{
	/// <summary>
	/// The popup of the UI (it is inactive, so it has no Awake to register itself).
	/// </summary>
	public static new FisheryResultDialog sInstance
	{
		get { return UIController.sInstance.m_FisheryResultPopUp.GetComponent<FisheryResultDialog>(); }
	}

	public TextMeshHelper m_MainText;

	public void SetDialog(bool isOpen)
	{
		gameObject.SetActive(isOpen);
		if (!isOpen || m_MainText == null) return;
		List<string> lines = new List<string>();
		Dictionary<ItemList, int> items = FisheryManager.sInstance.m_DeliverableItems;
		if (items != null)
		{
			foreach (KeyValuePair<ItemList, int> item in items)
			{
				lines.Add(string.Format(GameString.GetString("EXPLORER_GET_ITEM"), GameString.GetString(item.Key.ToString()), item.Value));
			}
		}
		m_MainText.SetText(string.Join("\n", lines.ToArray()));
	}

	public void CloseUI()
	{
		gameObject.SetActive(false);
		if (FisheryManager.sInstance != null && FisheryManager.sInstance.m_FisheryState == FisheryManager.FisheryState.RESULT)
		{
			FisheryManager.sInstance.SetState(FisheryManager.FisheryState.NONE);
			if (FisheryManager.IsBrokenUsingBoat()) UIController.sInstance.OpenFisheryBoatBrokenDialog();
		}
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		CloseUI();
	}
}
