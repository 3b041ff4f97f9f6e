using UnityEngine;

/// <summary>
/// Shows the news page ("DialogNews").
/// </summary>
public class NewsDialog : DialogBase
{
	public void SetURL(string url)
	{
		throw new System.NotImplementedException();
	}
}
