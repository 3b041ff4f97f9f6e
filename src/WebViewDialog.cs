using UnityEngine;

/// <summary>
/// Shows a web page ("DialogWebView").
/// </summary>
public class WebViewDialog : DialogBase
{
	public void SetURL(string url)
	{
		throw new System.NotImplementedException();
	}
}
