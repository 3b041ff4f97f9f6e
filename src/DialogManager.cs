using UnityEngine;

/// <summary>
/// Keeps track of the dialog in front and of the stack of dialogs under it. Both are the panel
/// machine's (PanelManager.m_CurrentPanel and m_OldPanelList), seen as dialogs.
/// </summary>
public class DialogManager : Singleton<DialogManager>
{
	/// <summary>
	/// The dialog in front, or null when no dialog is showing. Set while the front dialog finishes
	/// closing (its FinishClose), the given dialog comes back in front once that one has closed.
	/// </summary>
	public DialogBase ForefrontPanel
	{
		get
		{
			DialogBase panel = PanelManager.m_CurrentPanel as DialogBase;
			return (panel != null) ? panel : null;
		}
		set
		{
			if(PanelManager.m_CurrentState == PanelState.FINISH_CLOSE && PanelManager.m_CurrentPanel != null && PanelManager.m_CurrentPanel != value)
			{
				if(value != null && !PanelManager.m_OldPanelList.Contains(value))
				{
					PanelManager.m_OldPanelList.Push(value);
					PanelManager.m_OldStateList.Push(PanelState.OPENED);
				}
				return;
			}
			PanelManager.m_CurrentPanel = value;
		}
	}

	/// <summary>
	/// Forgets the dialogs under the one in front: none comes back when it closes.
	/// </summary>
	public void ClearStack()
	{
		PanelManager.m_OldPanelList.Clear();
		PanelManager.m_OldStateList.Clear();
	}

	/// <summary>
	/// True when dialog is in front or waits under it.
	/// </summary>
	public bool HasOpenedDialog(DialogBase dialog)
	{
		if(dialog == null)
		{
			return false;
		}
		return PanelManager.m_CurrentPanel == dialog || PanelManager.m_OldPanelList.Contains(dialog);
	}

	/// <summary>
	/// True while any panel is in front (opening, open or closing).
	/// </summary>
	public bool IsShowingDialog()
	{
		return PanelManager.IsVisible();
	}
}
