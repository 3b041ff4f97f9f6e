using UnityEngine;

/// <summary>
/// A panel shown as a dialog. Subclasses say whether the money counter, the dimmed background
/// and the panel stack go with it.
/// </summary>
public class DialogBase : PanelManager
{
	public virtual bool IsMoneyEnable()
	{
		throw new System.NotImplementedException();
	}

	public virtual bool IsBackgroundEnable()
	{
		throw new System.NotImplementedException();
	}

	public virtual bool IsPanelStackEnable
	{
		get
		{
			throw new System.NotImplementedException();
		}
	}

	/// <summary>
	/// The state of the panel machine, read through an instance (PanelManager.GetState is static).
	/// </summary>
	public new PanelState GetState()
	{
		throw new System.NotImplementedException();
	}

	public bool IsShowing()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Scrolls the dialog's content so that targetPos comes into view, offset by offset, then calls
	/// onComplete.
	/// </summary>
	public void StartAutoScroll(Vector3 targetPos, float offset, System.Action onComplete)
	{
		throw new System.NotImplementedException();
	}
}
