/*
 * Error notice that closes only on its CloseButton and ignores other buttons; Opened runs the base
 * touch check and FinishClose deactivates the GameObject.
 */
using UnityEngine;

public class TextureDownloadErrorDialog : DialogBase
{
	public override void ButtonReleased(ButtonManager iButton)
	{
		switch (iButton.name) {
		case "CloseButton":
			UIController.CloseDialog(name, null);
			break;
		}
	}

	#region DIALOG_DELEGATE

	protected override void StartOpen ()
	{
		
	}
	
	protected override void Open ()
	{
		
	}
	
	protected override void FinishOpen ()
	{

	}
	
	protected override void Opened()
	{
		CheckTouch();
	}
	
	protected override void StartClose ()
	{

	}
	
	protected override void Close ()
	{

	}
	
	protected override void FinishClose ()
	{
		base.gameObject.SetActive(false);
	}
#endregion

	public override bool IsMoneyEnable() {
		return false;
	}
}
