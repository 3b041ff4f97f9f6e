using UnityEngine;

/// <summary>
/// Shows the event news page ("DialogEventNews").
/// </summary>
public class EventNewsDialog : DialogBase
{
	public void SetURL(string url)
	{
		throw new System.NotImplementedException();
	}
}
