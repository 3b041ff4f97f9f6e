using UnityEngine;
using System.Collections;

/// <summary>
/// A panel shown as a dialog. Subclasses say whether the money counter, the dimmed background
/// and the panel stack go with it.
/// </summary>
public class DialogBase : PanelManager
{
	// Seconds StartAutoScroll takes to slide the content.
	const float AUTO_SCROLL_TIME = 0.3f;

	/// <summary>
	/// True when the money counter stays usable over this dialog (shops and the dialogs that
	/// spend money).
	/// </summary>
	public virtual bool IsMoneyEnable()
	{
		return false;
	}

	/// <summary>
	/// False when the dimmed background is not shown behind this dialog.
	/// </summary>
	public virtual bool IsBackgroundEnable()
	{
		return true;
	}

	/// <summary>
	/// False when this dialog is not kept under a dialog that opens over it: it is not restored
	/// when that one closes (PanelManager does the same for "DialogCaution" by name).
	/// </summary>
	public virtual bool IsPanelStackEnable
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// An open dialog takes the finger on its buttons (each dialog of the game does so in Opened).
	/// </summary>
	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void Update()
	{
		bool starting = PanelManager.m_CurrentPanel == this && PanelManager.m_CurrentState == PanelState.START_OPEN;
		base.Update();
		if(!starting)
		{
			return;
		}
		if(PanelManager.m_OldPanelList.Count > 0 && PanelManager.m_OldPanelList.Count == PanelManager.m_OldStateList.Count)
		{
			DialogBase under = PanelManager.m_OldPanelList.Peek() as DialogBase;
			if(under != null && under != this && !under.IsPanelStackEnable)
			{
				PanelManager.m_OldPanelList.Pop();
				PanelManager.m_OldStateList.Pop();
			}
		}
		if(!IsBackgroundEnable() && !m_TutorialFlag && BackGroundAnimation.sInstance != null)
		{
			BackGroundAnimation.sInstance.SetBg(false);
		}
	}

	/// <summary>
	/// The state of the panel machine for this dialog: the current state while it is in front,
	/// the state it had when it was covered while it waits in the stack, else NONE.
	/// </summary>
	public new PanelState GetState()
	{
		if(PanelManager.m_CurrentPanel == this)
		{
			return PanelManager.m_CurrentState;
		}
		PanelManager[] panels = PanelManager.m_OldPanelList.ToArray();
		PanelState[] states = PanelManager.m_OldStateList.ToArray();
		for(int i = 0; i < panels.Length && i < states.Length; i++)
		{
			if(panels[i] == this)
			{
				return states[i];
			}
		}
		return PanelState.NONE;
	}

	/// <summary>
	/// True from the start of opening until closing starts, in front or covered by another dialog.
	/// </summary>
	public bool IsShowing()
	{
		PanelState state = GetState();
		return gameObject.activeInHierarchy && state >= PanelState.START_OPEN && state <= PanelState.OPENED;
	}

	/// <summary>
	/// Scrolls the dialog's content so that targetPos comes into view, offset by offset, then calls
	/// onComplete.
	/// </summary>
	public void StartAutoScroll(Vector3 targetPos, float offset, System.Action onComplete)
	{
		if(m_ScrollObj == null || m_ScrollState == UI.ScrollState.NONE)
		{
			if(onComplete != null)
			{
				onComplete();
			}
			return;
		}
		// The target is brought to the content's origin (top or left edge of the view) plus offset
		// along each scrolling direction.
		Transform scroll = m_ScrollObj.transform;
		Vector3 target = (scroll.parent != null) ? scroll.parent.InverseTransformPoint(targetPos) : targetPos;
		Vector3 goal = scroll.localPosition;
		if((m_ScrollState & UI.ScrollState.WIDTH) != 0)
		{
			goal.x = scroll.localPosition.x - target.x + offset;
		}
		if((m_ScrollState & UI.ScrollState.HEIGHT) != 0)
		{
			goal.y = scroll.localPosition.y - target.y + offset;
		}
		ResetReverb();
		if(gameObject.activeInHierarchy)
		{
			StartCoroutine(_AutoScroll(goal, onComplete));
		}
		else
		{
			scroll.localPosition = goal;
			if(onComplete != null)
			{
				onComplete();
			}
		}
	}

	IEnumerator _AutoScroll(Vector3 goal, System.Action onComplete)
	{
		Vector3 from = m_ScrollObj.transform.localPosition;
		for(float t = 0f; t < AUTO_SCROLL_TIME; t += Time.deltaTime)
		{
			m_ScrollObj.transform.localPosition = Vector3.Lerp(from, goal, t / AUTO_SCROLL_TIME);
			yield return null;
		}
		m_ScrollObj.transform.localPosition = goal;
		if(onComplete != null)
		{
			onComplete();
		}
	}
}
