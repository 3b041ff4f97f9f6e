using UnityEngine;

/// <summary>
/// A message with an OK button ("DialogOk"). Any button (the back key too) closes it; the action
/// runs once it has closed.
/// </summary>
public class OkDialog : DialogBase
{
	public TextMeshHelper m_MainText;

	private System.Action m_Action;

	/// <summary>
	/// A literal "\n" in the message breaks the line. Without one, autoLineFeed breaks it every 12
	/// characters (24 outside Japanese).
	/// </summary>
	public void SetMessage(string message, bool autoLineFeed)
	{
		string text = (message == null) ? string.Empty : message.Replace("\\n", "\n");
		if (autoLineFeed && text.IndexOf('\n') < 0)
		{
			int width = (Property.LanguageIndex != Property.eLanguageIndex.JAPANESE) ? 24 : 12;
			for (int i = width; i < text.Length; i += width + 1)
			{
				text = text.Insert(i, "\n");
			}
		}
		m_MainText.SetText(text);
	}

	public void SetAction(System.Action act)
	{
		m_Action = act;
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		// Buttons count only once the dialog is open, so a second tap does not close it twice.
		if (GetState() != PanelState.OPENED)
		{
			return;
		}
		System.Action act = m_Action;
		m_Action = null;
		UIController.CloseDialog(name, act);
	}

	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void FinishClose()
	{
		gameObject.SetActive(false);
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}
}
