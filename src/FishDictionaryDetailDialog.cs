using UnityEngine;

/// <summary>
/// One fish of the dictionary ("DialogFishDictionaryDetail"): its name, how many were caught and the
/// biggest size; seeing it clears its new mark.
/// </summary>
public class FishDictionaryDetailDialog : DialogBase
{
	public TextMeshHelper m_NameText;
	public TextMeshHelper m_MainText;

	private System.Action m_Callback;

	public void Setup(ItemList item)
	{
		m_NameText.SetText(GameString.GetString(item.ToString()));
		FishingModel.FishRecord record;
		if (FishingController.sInstance.m_FishRecordList.TryGetValue(item.ToString(), out record))
		{
			record.isNew = false;
			m_MainText.SetText(string.Format(GameString.GetString("FISH_DICTIONARY_DETAIL"), record.count, record.size.ToString("0.0")));
		}
		else
		{
			m_MainText.SetText(GameString.GetString("FISH_DICTIONARY_UNCAUGHT"));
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
