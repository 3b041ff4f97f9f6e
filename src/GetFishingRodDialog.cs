using UnityEngine;

/// <summary>
/// A rod was bought ("DialogGetFishingRod"): names the rod and its uses.
/// </summary>
public class GetFishingRodDialog : DialogBase
{
	public TextMeshHelper m_MainText;
	public RodStatus m_RodStatus;

	private System.Action m_Callback;

	/// <summary>
	/// The rod's name and uses; callback runs when the dialog closes (the shop then offers to equip it).
	/// </summary>
	public void SetUp(ItemList item, System.Action callback)
	{
		m_Callback = callback;
		m_MainText.SetText(string.Format(GameString.GetString("GET_FISHING_ROD_TEXT"), GameString.GetString(item.ToString())));
		if (m_RodStatus != null)
		{
			m_RodStatus.Init(FishingController.GetRodParam(item));
		}
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		// buttons count only once the dialog is open, so a second tap does not close it twice
		if (GetState() != PanelState.OPENED)
		{
			return;
		}
		System.Action act = m_Callback;
		m_Callback = null;
		UIController.CloseDialog(name, act);
	}

	protected override void FinishClose()
	{
		gameObject.SetActive(false);
	}
}
