/*
 * Runs an order-line card for a second customer type. It mirrors the cat card but has its own
 * animation, fixed colors, sounds and an extra row of cut-time markers. SetOrderLineWait shows as
 * many markers as the given cut count, and Update hides them all once the base wait difference
 * reaches zero. Button handling swaps the order-line dialog for the shop order dialog or sends the
 * customer away, each with a sound, and a waiting card offers rubies instead. SetOrderLineMenu
 * binds m_Manager and m_OrderId, which the other methods read, so it has to run first.
 */
using UnityEngine;
using System.Collections.Generic;
using CPInfo;



public class OrderLineMenuFunassyi : OrderLineMenu
{
	/// <summary>
	/// Number of cut-time markers showing; zero makes Update skip the timer check.
	/// </summary>
	public int m_CutTimeCount = 0;
	/// <summary>
	/// Markers are shown from the start of this list, so SetOrderLineWait needs at least as many
	/// entries as the cut count it receives.
	/// </summary>
	public List<GameObject> m_CutTimeObjects = new List<GameObject>();

	/// <summary>
	/// Fixed title and paper colors; unlike the cat card, this card does not vary them by shop
	/// type.
	/// </summary>
	private Color32 FUNASSYI_TITLE_COLOR = new Color32( 112, 181, 255, 255 );
	private Color32 FUNASSYI_PAPER_COLOR = new Color32( 255,247,161, 255 );
	
	protected void Update()
	{
		base.Update();

		// Restarts the wait-and-turn animation whenever nothing is playing, then resyncs the
		// option parts.
		if(m_CatAnimation.gameObject.activeSelf && m_CatAnimation.IsPlaying( string.Empty ) == false)
		{
			m_CatAnimation.Play("FunassyiWaitFrontTurn");
			foreach(Transform trans in m_CatOptionList)
			{
				trans.GetComponent<CatOptionAnimationManager>().SetAnimation();
			}
		}

		// Once GetDiffTime() reports zero or less, all markers are hidden and the count is reset.
		// The check then stops until SetOrderLineWait sets a new count.
		if(m_CutTimeCount != 0)
		{
			if(GetDiffTime() <= 0)
			{
				foreach(GameObject go in m_CutTimeObjects)
				{
					go.SetActive(false);
				}
				m_CutTimeCount = 0;
			}
		}
	}
	
	public void ButtonReleased( ButtonManager iButton )
	{
		// The checks run in order: ruby offer while waiting, ignore while moving, close if the
		// order is already shown, otherwise swap dialogs.
		if(iButton.GetComponent<OrderLineMenuFunassyi>() != null || iButton.name == "ButtonOK")
		{
			if(OrderAddMoney.sInstance != null)
			{
				OrderAddMoney.sInstance.ResetAnimation();
			}
			
			// 時間待ちの時はスキップ
			if(m_TimeCountFlag)
			{
				// The ruby offer passes the "skiptime_single" key, where the cat card passes
				// "skiptime".
				UIController.OpenUseRubyDialog( GameController.getShortageRubyCount((-1) * GameController.GetDiffTime(m_RevisitTime)), gameObject, "skiptime_single", 0);
				return;
			}
			
			// 移動中なら処理をしない
			if(m_MovingFlag == true)
			{ return; }
			
			// 既に発注ダイアログになっていたら
			ShopOrderDialog currentOrderDialog = UIController.GetDialog<ShopOrderDialog>("DialogShopOrder");
			// Besides the customer name, the last order id set on the shop order dialog must
			// match. A missing dialog falls through to opening a new one.
			if( currentOrderDialog != null && m_Manager.transform.name == currentOrderDialog.m_SelectCatName && currentOrderDialog.m_LastSetOrderId == m_Manager.m_OrderId)
			{
				UIController.CloseDialog("DialogOrderLine");
				return;
			}
			
			// 発注ライン選択で開かれていたダイアログを破棄する
			OrderLineDialog orderLineDialog = null;
			// Hides each order-line dialog in place and hands the forefront to the shop order
			// dialog before the stack is cleared.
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

			// The tap sound plays after the dialog opens and before the old textures are released.
			EL_Singleton<SoundManager>.GetInstance().Play(FunassyiSettings.I.GetTapSEInOrderDialog(), -1);

			if(orderLineDialog != null) {orderLineDialog.TextureRelease();}
		}
		else if(iButton.name == "ButtonByeBye")
		{
			TutorialController.CatByebye();
			ShopLineManager.sInstance.ByeBye(m_Manager);
			// The callback closes the shop order dialog when it shows this customer or money was
			// already added.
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

			// The send-away sound plays after the tutorial hooks have run.
			EL_Singleton<SoundManager>.GetInstance().Play(FunassyiSettings.I.GetSEByeByeOrder(), -1);
		}	
		// タッチした位置に応じた処理
		else if(iButton.name == "ShortageButton")
		{
			// 時間待ちの時はスキップ
			if(m_TimeCountFlag)
			{
				UIController.OpenUseRubyDialog( GameController.getShortageRubyCount((-1) * GameController.GetDiffTime(m_RevisitTime)), gameObject, "skiptime_single", 0);
				return;
			}
		}
	}
	
	public void SkipTime()
	{
		if(!m_TimeCountFlag)
		{ return; }
		
		m_RevisitTime = GameController.GetNowTime();
		// The shared wait entry becomes a pair of the current time and 60L * 65L, which is 3900.
		// The card's own revisit time is also set to the current time.
		ShopLineManager.sInstance.m_FunaWaitTimeList[m_WaitId] = new Pair<long, long>(GameController.GetNowTime(), 60L * 65L);

		EL_Singleton<SoundManager>.GetInstance().Play(FunassyiSettings.I.GetSESkipTime(), -1);
	}
	
	/// <summary>
	/// Hides all markers first, so a smaller count than before leaves no marker showing from the
	/// last wait, then shows the first cutTimeCount. With five markers and cutTimeCount 2, markers
	/// 0 and 1 show and markers 2 to 4 stay hidden. A count above the list size throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public void SetOrderLineWait(int id, long revisitTime, long maxRevisitTime, int cutTimeCount = 0)	// xml由来情報のみでライン設定
	{
		base.SetOrderLineWait(id, revisitTime, maxRevisitTime);
		
		foreach(GameObject go in m_CutTimeObjects)
		{
			go.SetActive(false);
		}
		for(int i = 0; i < cutTimeCount; i++)
		{
			m_CutTimeObjects[i].SetActive(true);
		}
		m_CutTimeCount = cutTimeCount;
	}
	
	public override void SendSkipTimeActionLog(bool isSkipAll, string useRuby)
	{
		// Counts skipped cards as the cat card does. A single skip counts 1; a skip-all counts the
		// waiting cards with a positive m_RevisitMaxTime in the ScrollObj list.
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
		
		// Logged under the skiptime_visitor_event type, which keeps these skips apart from the cat
		// card's.
		WebRequest.sInstance.sendSkiptimeActionLog
		(
			UseRubyType.skiptime_visitor_event.ToString(),
			string.Empty,
			string.Empty,
			skipCount,
			useRuby
		);
	}	
	
	public void SetOrderLineMenu(OrderShopCharaManager order)
	{
		m_Manager = order;
		m_OrderId = m_Manager.m_OrderId;
		m_MovingFlag = false;
		m_TimeCountFlag = false;
		
		// テーブル準備
		OrderList orderList = GameController.sInstance.m_OrderList;
		// Builds the compacted parallel item and count lists. A NONE slot is skipped, so Item_1
		// shows only when at least two real items exist.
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
		
		// The overload needs the OrderShopFunassyiManager component on the same object.
		OrderShopFunassyiManager order_funassyi = ((Component)order).GetComponent<OrderShopFunassyiManager>();
		SetOrderLineMenu(order_funassyi);
	}
	
	private void SetOrderLineMenu(OrderShopFunassyiManager order)
	{	
		OrderList orderList = GameController.sInstance.m_OrderList;
		ItemListParam itemParam = GameController.sInstance.m_ItemList;

		// 発注書用のスプライト
		exSpriteBorder border = GetComponent<exSpriteBorder>();
		// The paper is colored once, before the children are walked.
		border.color = FUNASSYI_PAPER_COLOR;
		border.SetBorder(m_NormalMemoBorder, border.atlas);
		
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
					// Six or more characters drop the size to 8, as on the cat card.
					text.GetComponent<TextMesh>().characterSize = MoneyText.Length >= 6 ? 8 : 9;
					// The amount takes INCREASE_TEXT_COLOR whether or not any campaign is running.
					text.Color = INCREASE_TEXT_COLOR;
					text.OutlineColor = NORMAL_OUTLINE_COLOR;
					text.SetText(MoneyText);
					
				}break;
				// 特殊な物
			case "SpecialItems":{
					t.gameObject.SetActive(true);
					
					// 特殊な物リスト
					int i = 0;
					foreach(Transform item in t)
					{
						// Slots match m_SpecialItemList by index; a missing entry or an ItemId of
						// -1 hides the slot.
						if(m_Manager.m_SpecialItemList.Count <= 0 + i ||m_Manager.m_SpecialItemList[i].ItemId == -1)
						{
							item.gameObject.SetActive(false);
						}
						else
						{
							item.gameObject.SetActive(true);
							
							// アイテム名取得
							OrderShopModel.SpecialPresent sp = m_Manager.m_SpecialItemList[i];
							ItemList iName = itemParam.Param[sp.ItemId].ObjectName;
							
							// アイテム画像設定
							Transform itemIcon = item.FindChild("Item");
							ItemIconSprite icon_sprite =itemIcon.GetComponent<ItemIconSprite>();
							if(!sp.HideIcon) {
								icon_sprite.SetSprite(iName, new Vector2(60,60));
							}else {
								icon_sprite.SetImage("PresentBoxRed", new Vector2(50,50));
							}
							
							int eventId = GameController.sInstance.m_ItemList.Param[(int)iName].EventId;
							// Event items are hidden once the event time check reports time up,
							// and their icon child is set active again. Items without an event
							// stay visible.
							if (0 < eventId && EventController.IsFunassyiPearEventTimeUp()) 
							{
								item.gameObject.SetActive(false);
								itemIcon.gameObject.SetActive(true);
							}

							// The label color is then set for each slot with an entry, including
							// ones just hidden: blue for Item_0, red for the others.
							item.GetComponent<exSprite>().color = item.name == "Item_0" ? DEFAULT_SHOP_LABEL_COLOR_BLUE : DEFAULT_SHOP_LABEL_COLOR_RED;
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
					text.Color = FUNASSYI_TITLE_COLOR;
					text.SetTextByKeyString("NORMAL_MEMO_TITLE");
					
				}break;
			}
		}
	}
	
	public override void SkipTimeAll()
	{
		// Skips the wait on each active sibling card of this type; inactive cards keep waiting.
		foreach(Transform orderline in transform.parent)
		{
			OrderLineMenuFunassyi orderlineMenu = orderline.GetComponent<OrderLineMenuFunassyi>();
			if( orderlineMenu != null && orderline.gameObject.activeSelf )
			{
				orderlineMenu.SkipTime();
			}
		}
	}
}
