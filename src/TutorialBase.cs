using UnityEngine;

/// <summary>
/// Base of a tutorial. TutorialController passes the game's events to the running tutorials through
/// the On... hooks; a tutorial overrides those it waits for (TutorialBase2 does for all its waits).
/// The hooks do nothing by default.
/// </summary>
public class TutorialBase : MonoBehaviour
{
	public enum State
	{
		NONE,
		RUNNING,
	}

	/// <summary>
	/// Set by the tutorial that shows the arrow on the cat shop, so that only one shows it.
	/// </summary>
	public static bool activeArrowOnCatShop;
	/// <summary>
	/// Steps of all tutorials that wait for the shop button; the arrow is placed by the first.
	/// </summary>
	public static int arrowCountOnShopButton;

	/// <summary>
	/// Name of the tutorial (as TutorialController.IsTutorialEnd takes it).
	/// </summary>
	public string Name;
	/// <summary>
	/// The tutorial line that runs this tutorial.
	/// </summary>
	public TutorialLine line;
	public State CurrentState = State.NONE;
	/// <summary>
	/// Step from which the shop button is shown (-1: the tutorial does not show it).
	/// </summary>
	public int AkindoShopOpen = -1;

	/// <summary>
	/// Starts the tutorial at the saved progress.
	/// </summary>
	public virtual void Setup(int progress)
	{
		CurrentState = State.RUNNING;
		OnTutorialStart();
	}

	/// <summary>
	/// True when the tutorial must stop.
	/// </summary>
	public virtual bool IsAbort()
	{
		return false;
	}

	#region Dialog lock (one tutorial dialog or speech at a time)

	// The tutorial that shows a dialog or speech now.
	static TutorialBase sLockOwner;

	/// <summary>
	/// True while another tutorial holds the lock.
	/// </summary>
	public bool _IsLocked()
	{
		return sLockOwner != null && sLockOwner != this;
	}

	public void _Lock()
	{
		sLockOwner = this;
	}

	/// <summary>
	/// Releases the lock when this tutorial holds it.
	/// </summary>
	public void _IfUnlock()
	{
		if (sLockOwner == this)
		{
			sLockOwner = null;
		}
	}

	#endregion

	#region Hooks

	public virtual void OnTutorialStart()
	{
	}

	public virtual void OnTutorialResume(int progress)
	{
	}

	public virtual void OnTutorialSkipFromServer()
	{
	}

	public virtual void OnTutorialQuit()
	{
	}

	public virtual void OnMoveTargetObject(ObjectManager target)
	{
	}

	public virtual void OnOpenShopDialog()
	{
	}

	public virtual void OnCloseShopDialog()
	{
	}

	public virtual void OnShopButtonReleased(string buttonName, string name, bool purchase)
	{
	}

	public virtual void OnAssistButtonDecide(ObjectManager target)
	{
	}

	public virtual void OnAssistButtonCancel(ObjectManager target)
	{
	}

	public virtual void OnPurchaseObject(ObjectManager obj)
	{
	}

	public virtual void OnCloseButtonOnPanel()
	{
	}

	public virtual void OnFinishBGOpen()
	{
	}

	public virtual void OnFinishOpenDialog(string name)
	{
	}

	public virtual void OnPopUpOpen(Tutorial.PopupType type, string name)
	{
	}

	public virtual void OnPopUpClose(Tutorial.PopupType type)
	{
	}

	public virtual void OnTapPopupItem(string itemName)
	{
	}

	public virtual void OnTapButton(Tutorial.ButtonType type)
	{
	}

	public virtual void OnBuildCompletion(Tutorial.BuildingType type)
	{
	}

	public virtual void OnTapExtendField(ExtendFieldManager extends)
	{
	}

	public virtual void OnGetItem(ItemList type, int count)
	{
	}

	public virtual void OnTapOrderChara()
	{
	}

	public virtual void OnOrderShopFinishOpen(OrderShopCharaManager cat)
	{
	}

	public virtual void OnClearOrder(OrderShopCharaManager cat)
	{
	}

	public virtual void OnCancelOrder(OrderShopCharaManager cat)
	{
	}

	public virtual void OnCloseShopOrderDialog()
	{
	}

	/// <summary>
	/// An effect animation starts (arrows are hidden meanwhile).
	/// </summary>
	public virtual void OnStartEffect()
	{
	}

	public virtual void OnStopEffect()
	{
	}

	#endregion
}
