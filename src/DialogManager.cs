using UnityEngine;

/// <summary>
/// Keeps track of the dialog in front and of the stack of dialogs under it.
/// </summary>
public class DialogManager : Singleton<DialogManager>
{
	/// <summary>
	/// The dialog in front, or null when no dialog is showing.
	/// </summary>
	public DialogBase ForefrontPanel
	{
		get
		{
			throw new System.NotImplementedException();
		}
		set
		{
			throw new System.NotImplementedException();
		}
	}

	public void ClearStack()
	{
		throw new System.NotImplementedException();
	}

	public bool HasOpenedDialog(DialogBase dialog)
	{
		throw new System.NotImplementedException();
	}

	public bool IsShowingDialog()
	{
		throw new System.NotImplementedException();
	}
}
