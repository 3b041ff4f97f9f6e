using UnityEngine;

/// <summary>
/// A hint about rods and baits ("DialogRodHint"): the fishing level a rod or a bait needs.
/// </summary>
public class RodHintDialog : DialogBase
{
	public TextMeshHelper m_MainText;

	private System.Action m_Callback;

	public void Setup(RodHintType type)
	{
		switch (type)
		{
			case RodHintType.ROD_LEVEL:
				m_MainText.SetText(GameString.GetString("HINT_ROD2_COMMENT"));
				break;
			case RodHintType.BAIT_LEVEL:
				m_MainText.SetText(string.Format(GameString.GetString("HINT_BAIT_LEVEL"), FishingController.GetLevel()));
				break;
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
