/*
 * Drives one order-line card for a cat customer. It fills the card from the order table and the
 * customer's manager, keeps the cat's idle animation looping, and routes button presses. A tap
 * while the customer is waiting opens the ruby dialog; otherwise it swaps the order-line dialog
 * for the shop order dialog, or sends the customer away. SetOrderLineMenu has to run before any
 * button is handled, because it sets m_Manager and m_OrderId, which every handler reads. SkipTime
 * and SkipTimeAll reset the wait, and SendSkipTimeActionLog reports how many cards a skip covered.
 */
using UnityEngine;
using CPInfo;
using System;

public class OrderLineMenuCat : OrderLineMenu
{
	// フィッシングの場合の 紙 <-> 枠線の色
	private Color FISH_TITLE_COLOR = new Color(0.353f, 0.678f, 1.0f);
	/// <summary>
	/// Paper color used in place of NORMAL_PAPER_COLOR for those same fish orders.
	/// </summary>
	private Color FISH_PAPER_COLOR = new Color(0.631f, 0.929f, 0.988f);

	protected void Update()
	{
		base.Update();

		// When the current animation ends nothing is playing, so the wait animation restarts and
		// each option part is told to resync. This keeps the idle cat looping, while a hidden cat
		// is skipped.
		if(m_CatAnimation.gameObject.activeSelf && m_CatAnimation.IsPlaying( string.Empty ) == false)
		{
			m_CatAnimation.Play("waitflont");
			foreach(Transform trans in m_CatOptionList)
			{
				trans.GetComponent<CatOptionAnimationManager>().SetAnimation();
			}
		}
	}

	public void ButtonReleased( ButtonManager iButton )
	{
		// Tapping the card itself or ButtonOK opens the order. The checks below run in order, so a
		// waiting or moving card stops before the dialog swap.
		if(iButton.GetComponent<OrderLineMenuCat>() != null || iButton.name == "ButtonOK")
		{
			if(OrderAddMoney.sInstance != null)
			{
				OrderAddMoney.sInstance.ResetAnimation();
			}

			// 時間待ちの時はスキップ
			if(m_TimeCountFlag)
			{
				// The wait is not over, so the tap becomes a ruby offer. getShortageRubyCount
				// receives the negated GetDiffTime of m_RevisitTime, and the dialog gets this
				// gameObject and the "skiptime" key.
				UIController.OpenUseRubyDialog( GameController.getShortageRubyCount((-1) * GameController.GetDiffTime(m_RevisitTime)), gameObject, "skiptime", 0);
				return;
			}

			// 移動中なら処理をしない
			if(m_MovingFlag == true)
			{ return; }

			// 既に発注ダイアログになっていたら
			if(m_Manager.transform.name == UIController.GetDialog<ShopOrderDialog>("DialogShopOrder").m_SelectCatName)
			{
				// The shop order dialog already shows this customer, so only the order-line dialog
				// is closed.
				UIController.CloseDialog("DialogOrderLine");
				return;
			}

			// 発注ライン選択で開かれていたダイアログを破棄する
			OrderLineDialog orderLineDialog = null;
			// Each order-line dialog is hidden by zero scale and deactivation rather than closed,
			// with the background off and touch re-enabled. The shop order dialog becomes the
			// forefront panel before the stack is cleared.
			foreach(GameObject dialog in UIController.DialogList)
			{
				if( dialog.name == "DialogOrderLine")
				{
					dialog.transform.localScale = Vector3.zero;
					orderLineDialog = dialog.GetComponent<OrderLineDialog>();
					BackGroundAnimation.sInstance.SetBg(false);
					Singleton<DialogManager>.I.ForefrontPanel = ShopOrderDialog.sInstance;
					TouchController.m_TouchableFlag = true;
					dialog.SetActive(false);
				}
			}

			Singleton<DialogManager>.I.ClearStack();
			UIController.OpenShopOrderDialog(m_Manager);

			// Textures are released only after the new dialog is open, and only if an order-line
			// dialog was found in the list.
			if(orderLineDialog != null) { orderLineDialog.TextureRelease(); }
		}
		else if(iButton.name == "ButtonByeBye")
		{
			// Sending the customer away runs the tutorial hook and removes the customer from the
			// line, then closes the order-line dialog. Its callback also closes the shop order
			// dialog when that dialog shows this customer or money was already added.
			TutorialController.CatByebye();
			ShopLineManager.sInstance.ByeBye(m_Manager);
			UIController.CloseDialog("DialogOrderLine", () =>
			{
				ShopOrderDialog dialog = UIController.GetDialog<ShopOrderDialog>("DialogShopOrder");
				if(m_Manager.transform.name == dialog.m_SelectCatName 
				   || (OrderAddMoney.sInstance != null && OrderAddMoney.sInstance.m_AlreadyAddMoneyFlag))
				{
					UIController.CloseDialog("DialogShopOrder");
				}
			});
			TutorialController.OnCancelOrder(m_Manager);
			// フィッシングの注文キャンセル時のチュートリアルをここでやる
			if (GameController.sInstance.m_OrderList.IsFishingOrder(m_Manager.m_OrderId))
			{
				Tutorial_FishingOrderComplete.OnFinishFishingOrder();
			}
		}	
		// タッチした位置に応じた処理
		else if(iButton.name == "ShortageButton")
		{
			// 時間待ちの時はスキップ
			if(m_TimeCountFlag)
			{
				// Same ruby offer as the OK path; when the card is not waiting, this button does
				// nothing.
				UIController.OpenUseRubyDialog( GameController.getShortageRubyCount((-1) * GameController.GetDiffTime(m_RevisitTime)), gameObject, "skiptime", 0);
				return;
			}
		}
	}
	
	public void SkipTime()
	{
		// Only a waiting card can skip; otherwise both times stay as they are.
		if(!m_TimeCountFlag)
		{ return; }
		
		// The card's revisit time and the shared wait-time entry at m_WaitId are both set to the
		// current time, so the two copies of the wait agree.
		m_RevisitTime = GameController.GetNowTime();
		ShopLineManager.sInstance.m_CatWaitTimeList[m_WaitId] = GameController.GetNowTime();
	}
	
	public override void SendSkipTimeActionLog(bool isSkipAll, string useRuby)
	{
		// skipCount is the number sent to the log. A single skip sends 1. A skip-all sends the
		// number of cards in the scroll list that are waiting with a positive m_RevisitMaxTime:
		// four cards, two waiting with max time 300 and one waiting with 0, gives 2. If ScrollObj
		// is not found, it stays 0.
		int skipCount = 0;
		
		if (isSkipAll)
		{
			Transform scrollobjParent = UIController.GetDialog<OrderLineDialog>("DialogOrderLine").transform.FindChild("StartPoint/ScrollObj");
			if (scrollobjParent != null)
			{
				// 数を数える
				foreach (Transform t in scrollobjParent)
				{
					OrderLineMenu olm = t.GetComponent<OrderLineMenu>();
					if (olm != null && olm.m_TimeCountFlag && olm.m_RevisitMaxTime > 0)
					{
						skipCount ++;
					}
				}
			}
		}
		else
		{
			skipCount = 1;
		}
		
		// The cat card logs its skips under the skiptime_visitor type.
		WebRequest.sInstance.sendSkiptimeActionLog
		(
			UseRubyType.skiptime_visitor.ToString(),
			string.Empty,
			string.Empty,
			skipCount,
			useRuby
		);
	}	
	
	public void SetOrderLineMenu(OrderShopCharaManager order)
	{
		// Binds the card to a customer and clears the moving and waiting flags before the table is
		// read.
		m_Manager = order;
		m_OrderId = m_Manager.m_OrderId;
		m_MovingFlag = false;
		m_TimeCountFlag = false;

		// テーブル準備
		OrderList orderList = GameController.sInstance.m_OrderList;
		// m_OrderItem and m_OrderItemCount are parallel lists built from the four order slots,
		// skipping NONE, so they are compacted. With slots A, NONE, B, NONE, B lands at index 1
		// with its count, and Item_N below shows only when N is below the list length.
		m_OrderItem.Clear();
		m_OrderItemCount.Clear();

		if(orderList.Param[m_OrderId].Order_0 != ItemList.NONE)
		{
			m_OrderItem.Add(orderList.Param[m_OrderId].Order_0);
			m_OrderItemCount.Add(orderList.Param[m_OrderId].OrderCount_0);
		}
		if(orderList.Param[m_OrderId].Order_1 != ItemList.NONE)
		{
			m_OrderItem.Add(orderList.Param[m_OrderId].Order_1);
			m_OrderItemCount.Add(orderList.Param[m_OrderId].OrderCount_1);
		}
		if(orderList.Param[m_OrderId].Order_2 != ItemList.NONE)
		{
			m_OrderItem.Add(orderList.Param[m_OrderId].Order_2);
			m_OrderItemCount.Add(orderList.Param[m_OrderId].OrderCount_2);
		}
		if(orderList.Param[m_OrderId].Order_3 != ItemList.NONE)
		{
			m_OrderItem.Add(orderList.Param[m_OrderId].Order_3);
			m_OrderItemCount.Add(orderList.Param[m_OrderId].OrderCount_3);
		}

		// The cat-specific overload needs the OrderShopCatManager on the same object for the cat's
		// looks.
		OrderShopCatManager order_cat = ((Component)order).GetComponent<OrderShopCatManager>();
		SetOrderLineMenu(order_cat);
	}
	
	private void SetOrderLineMenu(OrderShopCatManager order)
	{	
		// Fish status is decided once from all four raw slots, NONE included, because it drives
		// both the title color and the paper color.
		OrderList orderList = GameController.sInstance.m_OrderList;
		
		// フィッシン専用かどうかを先に確認しておく
		bool isFishOrder  = IsFishOrder(orderList.Param[m_OrderId].Order_0) 
							|| IsFishOrder(orderList.Param[m_OrderId].Order_1) 
							|| IsFishOrder(orderList.Param[m_OrderId].Order_2) 
							|| IsFishOrder(orderList.Param[m_OrderId].Order_3);

		// Each child is matched by name; children with other names keep their current state.
		foreach(Transform t in transform)
		{
			switch(t.name)
			{
			// ボタン
			case "ButtonByeBye":
			case "ButtonOK":
			case "CatParent":
			case "Lines":{
					t.gameObject.SetActive(true);

				}break;
			// 経験値
			case "Exp":{
					t.gameObject.SetActive(true);

					TextMeshHelper text = t.FindChild("Text").GetComponent<TextMeshHelper>();
					text.Color = NORMAL_TEXT_COLOR;
					text.OutlineColor = NORMAL_OUTLINE_COLOR;
					text.SetText(orderList.Param[m_OrderId].ExperiencePoint.ToString());

				}break;
			// 注文アイテム
			case "Item_0":{ SetUpItem(t, 0); }break;
			case "Item_1":{
					if(1 < m_OrderItem.Count){
						SetUpItem(t, 1);
					}
					else{
						t.gameObject.SetActive(false);
					}
				}break;
			case "Item_2":{
					if(2 < m_OrderItem.Count){
						SetUpItem(t, 2);
					}
					else{
						t.gameObject.SetActive(false);
					}
				}break;
			case "Item_3":{
					if(3 < m_OrderItem.Count){
						SetUpItem(t, 3);
					}
					else{
						t.gameObject.SetActive(false);
					}
				}break;
			// お金
			case "Money":{
					t.gameObject.SetActive(true);

					string MoneyText = ShopOrderManager.sInstance.GetOrderMoney(m_OrderId).ToString();
					TextMeshHelper text = t.FindChild("Text").GetComponent<TextMeshHelper>();
					// Long amounts get a smaller font: "123456" has 6 characters, so characterSize
					// is 8, while "12345" stays at 9.
					text.GetComponent<TextMesh>().characterSize = MoneyText.Length >= 6 ? 8 : 9;
					// Either a coin-increase campaign or a reward bonus event for this order id
					// marks the amount with INCREASE_TEXT_COLOR.
					if(EventController.IS_COIN_INCREASE_CAMPAIGN)
					{
						text.Color = INCREASE_TEXT_COLOR;
					}
					else if( EventController.IS_ORDER_REWARD_BONUS_EVENT && EventController.IsOrderRewardBonusEvent(m_OrderId) )
					{
						text.Color = INCREASE_TEXT_COLOR;
					}
					else
					{
						text.Color = NORMAL_TEXT_COLOR;
					}
					text.OutlineColor = NORMAL_OUTLINE_COLOR;
					text.SetText(MoneyText);

				}break;
			// 特殊な物
			case "SpecialItems":{
					t.gameObject.SetActive(true);

					// 特殊な物リスト
					int i = 0;
					ItemListParam	itemList = GameController.sInstance.m_ItemList;
					// Child slots pair with m_SpecialItemList by position. A slot is hidden when
					// the list has no entry at that index or the entry's ItemId is -1.
					foreach(Transform item in t)
					{
						if(m_Manager.m_SpecialItemList.Count <= 0 + i ||m_Manager.m_SpecialItemList[i].ItemId == -1)
						{
							item.gameObject.SetActive(false);
						}
						else
						{
							item.gameObject.SetActive(true);

							// アイテム名取得
							OrderShopModel.SpecialPresent sp = m_Manager.m_SpecialItemList[i];
							ItemList iName = itemList.Param[sp.ItemId].ObjectName;

							// アイテム画像設定
							Transform itemIcon = item.FindChild("Item");
							ItemIconSprite icon_sprite=itemIcon.GetComponent<ItemIconSprite>();
							// HideIcon shows the PresentBoxRed image at 50 by 50 in place of the
							// item sprite at 60 by 60.
							if(!sp.HideIcon) {
								icon_sprite.SetSprite(iName, new Vector2(60,60));
							}else {
								icon_sprite.SetImage("PresentBoxRed", new Vector2(50,50));
							}

							ItemListParam.InnerClass param = GameController.sInstance.m_ItemList.Param[(int)iName];
							int eventId = param.EventId;
							// Items with an EventId above zero belong to the coin campaign. They
							// get the event label color and a 57 by 57 icon, and the slot is
							// hidden once local time passes the campaign end date or the campaign
							// flag is off.
							DateTimeOffset currentTime=DateTime.Now;
					        DateTimeOffset endTime = DateTimeOffset.Parse(EventController.SNOOPY_COIN_CAMPAIGN_END_DATE);
					        if (0<eventId)
							{
								item.GetComponent<exSprite>().color = EVENT_SHOP_LABEL_COLOR;
								icon_sprite.SetScale(new Vector2(57,57));
								if (currentTime>endTime || !(EventController.IS_SNOOPY_COIN_CAMPAIGN))
								{
									item.gameObject.SetActive(false);
								}
							}
							else
							{
								// Slots without an event take blue for the child named Item_0 and
								// red for the rest.
								item.GetComponent<exSprite>().color = item.name == "Item_0" ? DEFAULT_SHOP_LABEL_COLOR_BLUE : DEFAULT_SHOP_LABEL_COLOR_RED;
							}
							
							// For an expired event item, the icon child is set active again while
							// its slot stays deactivated from above.
							if (0<eventId)
							{
								if (currentTime>endTime || !(EventController.IS_SNOOPY_COIN_CAMPAIGN))
								{
									itemIcon.gameObject.SetActive(true);
								}
							}
							
							item.FindChild("Item_Coin").gameObject.SetActive(false);
						}

						++i;
					}

				}break;
			case "Timer":{
					t.gameObject.SetActive(false);
				}break;
			case "Title":{
					t.gameObject.SetActive(true);
					TextMeshHelper text = t.GetComponent<TextMeshHelper>();
					
					if(isFishOrder){
						text.Color = FISH_TITLE_COLOR;
					}else{
						text.Color = NORMAL_TITLE_COLOR;
					}

					text.SetTextByKeyString("NORMAL_MEMO_TITLE");

				}break;
			}

			// 通常の発注用の背景に差し替える
			exSpriteBorder border = GetComponent<exSpriteBorder>();

			// 専用発注に対しての紙と枠線の色設定
			if(isFishOrder){
				// The paper and border follow the same fish test as the title.
				border.color = FISH_PAPER_COLOR;
			}
			else{
				border.color = NORMAL_PAPER_COLOR;
			}

			border.SetBorder(m_NormalMemoBorder, border.atlas);

			// 猫のメインの色を設定
			m_CatAnimation.GetComponent<exSprite>().color = order.m_CatLooks.m_Color;

			// 猫のパーツ
			Transform parts = m_CatAnimation.transform.FindChild("Option");
			// Option parts show only when they are named in the customer's looks. MABUTA takes the
			// body color and FLOWER_BASE takes the flower color; other shown parts are not
			// recolored here.
			foreach(Transform part in parts)
			{
				if(order.m_CatLooks.m_OptionList.Contains(part.name))
				{
					part.gameObject.SetActive(true);

					// 色があれば変更する
					if(part.name == "MABUTA")
					{
						part.GetComponent<exSprite>().color = order.m_CatLooks.m_Color;
					}
					// 季節猫の花冠の色
					else if (part.name == "FLOWER_BASE") 
					{
						part.GetComponent<exSprite>().color = order.m_CatLooks.m_FlowerColor;
					}
				}	
				else
				{
					part.gameObject.SetActive(false);
				}
			}
		}
	}

	private bool IsFishOrder(ItemList item)
	{
		ItemListParam.InnerClass param;
		// The item is looked up by its enum name, and an item with no table entry counts as not
		// fish.
		if (!GameController.TryGetItemByName(item.ToString(), out param))
		{
			return false;
		}

		return param.ShopType == ShopType.FISH;
	}

	public override void SkipTimeAll()
	{
		// Skips the wait on each active sibling card of this type under the same parent; inactive
		// cards and other card types keep waiting.
		foreach(Transform orderline in transform.parent)
		{
			OrderLineMenuCat orderlineMenu = orderline.GetComponent<OrderLineMenuCat>();
			if( orderlineMenu != null && orderline.gameObject.activeSelf )
			{
				orderlineMenu.SkipTime();
			}
		}
	}
}
