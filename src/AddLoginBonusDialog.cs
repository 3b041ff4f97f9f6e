/*
 * Shows a single login bonus item. On start-open it sets the icon sprite to m_IconSpriteIndex from
 * the icon's own atlas, unless that index, read as LoginBonusDialog.ItemType, is CATID, in which
 * case the icon is left as it is. Releasing the "ColliderBox" button closes the dialog.
 */
using UnityEngine;
using ValraLix;

public class AddLoginBonusDialog : DialogBase 
{
	public exSprite m_ItemIcon;
	public TextMesh m_ItemName;
	public LoginBonusModel  m_LoginBonusModel;
	public int m_IconSpriteIndex;
	public exAtlas m_MainAtlas;

	//----------------------------
	// 開くとき
	//----------------------------
	protected override void StartOpen()
	{
		Debug.Log("STARTOPENADDLOGINBONUS");
		// The same integer serves as the item type for the CATID check and as the atlas sprite
		// index.
		SetIconSprite( (LoginBonusDialog.ItemType)m_IconSpriteIndex );
	}

	protected override void Open()
	{}

	protected override void FinishOpen()
	{}

	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void StartClose()
	{
	}


	protected override void Close()
	{}

	protected override void FinishClose()
	{
		gameObject.SetActive(false);
	}

	//押された時
	public void ButtonPressed(ButtonManager iButton)
	{
	}
	//離された時
	public void ButtonReleased(ButtonManager iButton)
	{
		Debug.Log("RELEASED BUTTON : " + iButton.name);
		switch(iButton.name)
		{
			case "ColliderBox":
				UIController.CloseDialog(name);
				break;
		}

	}
	private void SetIconSprite(LoginBonusDialog.ItemType itemType)
	{
		if( itemType == LoginBonusDialog.ItemType.CATID)
		{

		}
		else
		{
			Debug.Log("INDEX : " + m_IconSpriteIndex);
			m_ItemIcon.SetSprite( m_ItemIcon.atlas , m_IconSpriteIndex , false);
		}
	}
	private void BackButtonLogic()
	{

	}
	public override bool IsMoneyEnable()
	{
		return false;
	}
}
