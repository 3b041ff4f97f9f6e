/*
 * Fills and closes a dialog showing an item gained from a rock, with SetItemInfo reading the item
 * and count from the RockManager passed in.
 */
using UnityEngine;

/// <summary>
/// Shows what a star rock gave ("DialogRockStarItem"): the present's icon, name and count.
/// </summary>
public class RockStarItemDialog : DialogBase
{
	public TextMeshHelper m_TitleFont = null;
	public ItemIconSprite m_ItemSprite = null;
	public TextMeshHelper m_ItemName = null;
	public TextMeshHelper m_CountFont = null;

	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void FinishClose()
	{
		gameObject.SetActive(false);
	}

	public void SetItemInfo(RockManager rockStar)
	{
		if (m_TitleFont != null)
		{
			m_TitleFont.SetTextByKeyString("ROCKSTARITEM_TITLE");
		}
		if (m_ItemSprite != null)
		{
			m_ItemSprite.SetSprite(rockStar.m_RockStarItem, new Vector2(180f, 180f));
		}
		// Unlike the title and icon, the name and count texts aren't null-checked and must be
		// assigned. A count of 3 shows "+3".
		m_ItemName.SetText(GameString.GetString(rockStar.m_RockStarItem.ToString()));
		m_CountFont.SetText("+" + rockStar.m_PresentCount);
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		switch (iButton.name)
		{
			case "CloseButton":
			case "OkButton":
				// Both buttons close this dialog by its object name, and other buttons are
				// ignored.
				UIController.CloseDialog(name, null);
				break;
		}
	}
}
