using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tells the player that a request failed ("DialogNetworkError"): the server's error lines, or the
/// view's own message when none is given. Any button (the back key too) closes it; the callback
/// runs once it has closed.
/// </summary>
public class NetworkErrorDialog : DialogBase
{
	public TextMeshHelper m_MainText;

	private string m_DefaultText;
	private System.Action m_Callback;

	/// <summary>
	/// Shows the lines one under another; null or no lines show the default message.
	/// </summary>
	public void SetErrorText(List<string> errorLog)
	{
		SetErrorText((errorLog == null || errorLog.Count == 0) ? null : string.Join("\n", errorLog.ToArray()));
	}

	public void SetErrorText(string errorLog)
	{
		if (m_DefaultText == null)
		{
			m_DefaultText = m_MainText.GetComponent<TextMesh>().text;
		}
		m_MainText.SetText(string.IsNullOrEmpty(errorLog) ? m_DefaultText : errorLog);
	}

	public void SetCallback(System.Action callback)
	{
		m_Callback = callback;
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		if (GetState() != PanelState.OPENED)
		{
			return;
		}
		System.Action callback = m_Callback;
		m_Callback = null;
		UIController.CloseDialog(name, callback);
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
