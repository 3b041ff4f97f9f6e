/*
 * Shows a dialog whose only action is a close button; once its close finishes it deactivates
 * itself.
 */
using UnityEngine;

public class ClearFlowerPointEventDialog : DialogBase
{
	public override void ButtonReleased(ButtonManager iButton)
	{
		string name = iButton.name;
		switch (name)
		{
		case "CloseButton":
			UIController.CloseDialog(base.name, null);
			break;
		}
	}

	protected override void Open()
	{
	}

	protected override void FinishOpen()
	{
	}

	protected override void Opened()
	{
		base.CheckTouch();
	}

	protected override void StartClose()
	{
	}

	protected override void Close()
	{
	}

	protected override void FinishClose()
	{
		// Deactivating here hides the dialog after its close sequence completes.
		base.gameObject.SetActive(false);
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}
}
