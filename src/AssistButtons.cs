using UnityEngine;

/// <summary>
/// The buttons shown next to an object the player moves or buys on the field: decide, turn, back
/// (put it back, or drop a new one) and store (a decoration goes to the box).
/// </summary>
public class AssistButtons : MonoBehaviour
{
	public static AssistButtons sInstance;

	public GameObject m_DecideButton;
	public GameObject m_TurnButton;
	public GameObject m_BackButton;
	public GameObject m_BoxButton;

	/// <summary>
	/// The object the buttons act on; null when none is.
	/// </summary>
	public ObjectManager TargetObject { get; private set; }

	void Awake()
	{
		sInstance = this;
	}

	public void SetTargetObject(GameObject targetObj)
	{
		TargetObject = targetObj != null ? targetObj.GetComponent<ObjectManager>() : null;
	}

	public void ClearTargetObject()
	{
		TargetObject = null;
	}

	/// <summary>
	/// Shows the buttons for buying a new object.
	/// </summary>
	public void PurchasePattern()
	{
		SetButtons(true, true, true, false);
	}

	/// <summary>
	/// Shows the buttons for moving a decoration.
	/// </summary>
	public void MoveDecoPattern()
	{
		SetButtons(true, true, true, true);
	}

	/// <summary>
	/// Shows the buttons for moving an object that is not a decoration.
	/// </summary>
	public void MoveNonDecoPattern()
	{
		SetButtons(true, true, true, false);
	}

	void SetButtons(bool decide, bool turn, bool back, bool box)
	{
		if (m_DecideButton != null) m_DecideButton.SetActive(decide);
		if (m_TurnButton != null) m_TurnButton.SetActive(turn);
		if (m_BackButton != null) m_BackButton.SetActive(back);
		if (m_BoxButton != null) m_BoxButton.SetActive(box);
	}

	/// <summary>
	/// The buttons' callback (ButtonManager.MethodToEnded).
	/// </summary>
	public void ButtonReleased(ButtonManager button)
	{
		TouchController touch = TouchController.sInstance;
		ObjectManager target = TargetObject;
		switch (button.name)
		{
			case "DecideButton":
				touch.OnPushDecideButton();
				break;
			case "TurnButton":
				if (target != null)
				{
					target.ObjectTurn();
				}
				break;
			case "BackButton":
				if (target == null)
				{
					break;
				}
				if (target.m_OldMapId != -1)
				{
					touch.ReturnOldPosithin(target);
				}
				else
				{
					// A new object is dropped; nothing was paid yet.
					Drop(target);
				}
				break;
			case "BoxButton":
				if (target != null)
				{
					// Its cells were freed when it was lifted.
					PlayerController.AddBoxItemList(target.m_Item);
					Drop(target);
				}
				break;
		}
	}

	static void Drop(ObjectManager target)
	{
		TouchController touch = TouchController.sInstance;
		touch.SetPurchaseFlag(false);
		touch.SetRepositFlag(false);
		TouchController.SetRubyRubyPurchaseFlag(false);
		touch.CloseObjectMoveAssist();
		touch.SetMovingObject(null);
		TouchController.SetMovingModeFlag(false);
		sInstance.ClearTargetObject();
		ObjectManager.m_MovingObject = null;
		Object.Destroy(target.gameObject);
		MapController.SetEmptyMapId();
	}
}
