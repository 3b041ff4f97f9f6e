using UnityEngine;

/// <summary>
/// Shows a web page ("DialogWebView"): help pages of the game's server, named by their path. No web
/// view is drawn here: the page's address is kept and logged.
/// </summary>
public class WebViewDialog : DialogBase
{
	/// <summary>
	/// The address of the page shown.
	/// </summary>
	public string m_URL;

	/// <summary>
	/// A path ("/help/terms") is a page of the game's server; a full address is shown as it is.
	/// </summary>
	public void SetURL(string url)
	{
		m_URL = url.StartsWith("/") ? HTTP.ServerURL.TrimEnd('/') + url : url;
		Debug.Log("[WebView] " + m_URL);
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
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
