using UnityEngine;

/// <summary>
/// Shows a screenshot the player took ("DialogScreenShot") and shares it on Twitter with the
/// game's tag.
/// </summary>
public class ScreenShotDialog : DialogBase
{
	/// <summary>
	/// The screenshot shown.
	/// </summary>
	public Texture2D m_Texture;

	public void SetUp(Texture2D texture)
	{
		m_Texture = texture;
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		switch (iButton.name)
		{
		case "ShareButton":
			Native.PostTwitter(GameString.GetString("SCREENSHOT_SHARE_TEXT") + " " + GameString.GetString("HASH_TAG", false, true), null);
			UIController.CloseDialog(name, null);
			break;
		case "CloseButton":
			UIController.CloseDialog(name, null);
			break;
		}
	}

	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void FinishClose()
	{
		m_Texture = null;
		gameObject.SetActive(false);
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}
}
