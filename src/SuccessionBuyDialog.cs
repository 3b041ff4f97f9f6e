/*
 * Asks the player to confirm buying one item priced in coins or rubies. SetUI stores the complete
 * and cancel callbacks, fills in name, price and icon, and picks the currency. Each button clears
 * the callback that must not run and closes: close clears both, purchase clears cancel,
 * non-purchase clears complete. FinishClose then invokes whichever remain, cancel before complete.
 * An unaffordable coin purchase opens a shortage caution instead of closing.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuccessionBuyDialog : DialogBase
{
    public TextMeshHelper m_PurchaseText;
	public TextMeshHelper m_PriceText;
	public TextMeshHelper m_NameText;
	public exSprite m_IconTexture;
	public GameObject m_BuyButton;
	public GameObject m_NotBuyButton;
	public exSprite m_PriceIcon;

	private int   m_Price;
	private bool  m_IsRuby;

	private System.Action m_OnComplete;
	private System.Action m_OnCancel;

	#region DIALOG_DELEGATE

	protected override void StartOpen ()
	{
		
	}

	protected override void Open ()
	{
		
	}

	protected override void FinishOpen ()
	{
		
	}

	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void StartClose ()
	{
		
	}

	protected override void Close ()
	{
		
	}

	protected override void FinishClose ()
	{
		// The callbacks run only here, after closing; a null one is skipped.
		if (m_OnCancel != null) {
			m_OnCancel();	
		}
		if (m_OnComplete != null) {
			m_OnComplete();	
		}
		gameObject.SetActive(false);
	}

	#endregion

	public override void ButtonReleased (ButtonManager iButton)
	{
		switch (iButton.name) {
		case "CloseButton":
			m_OnCancel = null;
			m_OnComplete = null;
			UIController.CloseDialog(name, null);
			break;
		case "PurchaseButton":
			// Ruby purchases close without a balance check in this method.
			if( m_IsRuby ) {
				m_OnCancel = null;
				UIController.CloseDialog(name, null);
			} else {
				if( PlayerController.HasMoney( - m_Price ) ) {
					m_OnCancel = null;
					UIController.CloseDialog(name, null);
				} else {
					// Negative when short: 300 coins against a price of 500 gives -200, and the
					// caution shows 200 through Mathf.Abs.
					int LostMoney = PlayerController.GetMoney() - m_Price;

					var cautionMessageParam = new Dictionary<string, int>{
						{ "LostMoney"	, Mathf.Abs( LostMoney ) },
					};

					UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_MONEY, cautionMessageParam, null);
				}
			}
			break;
		case "NonPurchaseButton":
			m_OnComplete = null;
			UIController.CloseDialog(name, null);
			break;
		}
	}

	public override bool IsMoneyEnable() {
		return true;
	}

	public void SetUI(ItemList item, System.Action onComplete, System.Action onCancel)
	{
		m_OnComplete = onComplete;
		m_OnCancel = onCancel;

		m_IconTexture.transform.localPosition = new Vector3(-120, -20, -1);
		ItemListParam itemListParam = GameController.sInstance.m_ItemList;
        m_PurchaseText.SetTextByKeyString("SUCCESSION_PURCHASE_TEXT", true, string.Empty);
		m_BuyButton.SetActive (true);
        m_BuyButton.transform.localPosition = new Vector3(150, -205, -1);
		m_NotBuyButton.SetActive (true);
		m_PriceIcon.gameObject.SetActive (true);
		m_PriceText.gameObject.SetActive (true);

		int coinPrice = GameController.GetCoinPrice(item);
		int rubyPrice = GameController.GetRubyPrice(item);
		// A coin price of -1 switches the dialog to the ruby price and icon.
		m_IsRuby = coinPrice == -1;
		if( m_IsRuby ) {
			m_Price = rubyPrice;
			m_PriceIcon.SetSprite( m_PriceIcon.atlas, m_PriceIcon.atlas.GetIndexByName("IconAtlasRuby"), false );
		} else {
			m_Price = coinPrice;
			m_PriceIcon.SetSprite( m_PriceIcon.atlas, m_PriceIcon.atlas.GetIndexByName("IconAtlasCoin"), false );
		}
		
		m_PriceText.SetText( string.Concat( m_Price ) );
		m_NameText.SetTextByKeyString( itemListParam.Param[(int)item].ObjectName.ToString(), true, string.Empty );
		m_NameText.transform.localPosition = new Vector3(0, 115, -2);
		m_IconTexture.CancelLoad();
		SpriteUtility.SetItemSprite(m_IconTexture, item, ItemMaterialType.Default);
		m_IconTexture.color = Color.white;
		GameController.ColorVariationDeco(item, m_IconTexture);
		m_IconTexture.LoadDynamicSprite();
		
		float scale = 0;
		// Scales the longer side to 180 units: a 90 by 60 icon gets 180/90 = 2 and becomes 180 by
		// 120; a square uses its width.
		if (m_IconTexture.width - m_IconTexture.height < 0) {
			scale = 180f / m_IconTexture.height;
		} else {
			scale = 180f / m_IconTexture.width;
		}
		m_IconTexture.scale = new Vector2(scale, scale);
		m_IconTexture.gameObject.SetActive(true);
        m_PriceIcon.transform.localPosition = new Vector3(60, -20, -1);
	}
	
	private void FixedUpdate()
	{
		// Polled every physics step until the icon's dynamic sprite reports its load complete,
		// then the sprite manager is notified.
		if (m_IconTexture != null && m_IconTexture.IsLoadComplete()) {
			DynamicAtlas.DynamicSpriteManager.NotifyBlitComplete( m_IconTexture );
		}
	}
}
