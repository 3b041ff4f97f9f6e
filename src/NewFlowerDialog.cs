using UnityEngine;

/// <summary>
/// Shows a flower the player grew for the first time ("DialogNewFlower"): its picture and name.
/// The OK button closes it; the callback runs once it has closed (the next queued flower).
/// </summary>
public class NewFlowerDialog : DialogBase
{
	public exSprite m_FlowerSprite;
	public TextMeshHelper m_NameText;

	/// <summary>
	/// The flower shown.
	/// </summary>
	public ItemList m_Item = ItemList.NONE;

	System.Action m_OnClose;

	public void SetItem(ItemList item)
	{
		m_Item = item;
		if (m_FlowerSprite != null)
		{
			SpriteUtility.SetItemSprite(m_FlowerSprite, item);
		}
		if (m_NameText != null)
		{
			m_NameText.SetTextByKeyString(item.ToString(), false);
		}
	}

	public void SetCallback(System.Action onClose)
	{
		m_OnClose = onClose;
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		if (GetState() != PanelState.OPENED)
		{
			return;
		}
		System.Action act = m_OnClose;
		m_OnClose = null;
		UIController.CloseDialog(name, act);
	}

	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void FinishClose()
	{
		gameObject.SetActive(false);
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}
}
