/*
 * Closes itself on any button release, whatever the button's name, and deactivates its GameObject
 * once closing finishes; Opened runs the base touch check.
 */
using UnityEngine;

public class SimpleDialog : DialogBase
{
    public override void ButtonReleased(ButtonManager iButton)
	{
		UIController.CloseDialog(name, null);
	}

	#region DIALOG_DELEGATE

	protected override void Open ()
	{
		Debug.Log( "Open " + name );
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
		gameObject.SetActive(false);
	}
	#endregion

	public override bool IsMoneyEnable() {
		return false;
	}
}
