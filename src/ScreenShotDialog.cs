using UnityEngine;

/// <summary>
/// Shows a screenshot the player took ("DialogScreenShot").
/// </summary>
public class ScreenShotDialog : DialogBase
{
	public void SetUp(Texture2D texture)
	{
		throw new System.NotImplementedException();
	}
}
