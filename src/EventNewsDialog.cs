using UnityEngine;

/// <summary>
/// Shows the event news page ("DialogEventNews"): a page of the game's server by its path, or a
/// full address as it is. The page itself is not drawn here; the close button closes it.
/// </summary>
public class EventNewsDialog : DialogBase
{
	/// <summary>
	/// The address of the page shown.
	/// </summary>
	public string m_URL;

	public void SetURL(string url)
	{
		m_URL = url.StartsWith("/") ? HTTP.ServerURL.TrimEnd('/') + url : url;
		Debug.Log("[EventNews] " + m_URL);
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		if (GetState() != PanelState.OPENED)
		{
			return;
		}
		if (iButton.name == "CloseButton")
		{
			UIController.CloseDialog(name, null);
		}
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
