using UnityEngine;

/// <summary>
/// Shows the news page ("DialogNews"): a page of the game's server by its path, or a full address
/// as it is. The page itself is not drawn here; the close button closes it, and a tutorial that
/// waits for the news goes on.
/// </summary>
public class NewsDialog : DialogBase
{
	/// <summary>
	/// The address of the page shown.
	/// </summary>
	public string m_URL;

	public void SetURL(string url)
	{
		m_URL = url.StartsWith("/") ? HTTP.ServerURL.TrimEnd('/') + url : url;
		Debug.Log("[News] " + m_URL);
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
		TutorialLine.StopTutorialByNews = false;
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}
}
