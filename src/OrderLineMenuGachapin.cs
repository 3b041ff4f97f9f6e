/*
 * Drives one order-memo row for a Gachapin visitor in the order line list. The public
 * SetOrderLineMenu copies the order's non-empty item slots into the base lists and then fills the
 * row's named children. SetOrderLineWait puts the row into its waiting state and shows cut-time
 * markers, and Update clears those markers once the wait has run out. ButtonReleased sends a tap
 * to one of three places: the ruby skip dialog while the row is waiting, the shop order dialog, or
 * sending the visitor away. SkipTime and SkipTimeAll end waits by writing the Gachapin wait list
 * in ShopLineManager.
 */
#define ASSETBUNDLE
using UnityEngine;
using System;
using System.Collections.Generic;

public class OrderLineMenuGachapin : OrderLineMenu
{
	/// <summary>
	/// Number of cut-time markers currently shown; Update treats any nonzero value as markers still
	/// to hide.
	/// </summary>
	public int m_CutTimeCount;
	/// <summary>
	/// Markers in display order; SetOrderLineWait switches on the first cutTimeCount of them, so
	/// the list needs at least that many entries.
	/// </summary>
	public List<GameObject> m_CutTimeObjects = new List<GameObject>();

	/// <summary>
	/// Declared with new, so these colors hide the base members of the same name inside this class
	/// only.
	/// </summary>
	private new Color32 TITLE_COLOR = new Color32(0xff, 0x80, 0x1d, 0xff);
	private new Color32 PAPER_COLOR = new Color32(0xff, 0xf7, 0xa1, 0xff);

	protected void Update ()
	{
		base.Update();

		// Restarts the idle loop whenever the cat is visible and its clip has ended.
		if(m_CatAnimation.gameObject.activeSelf && m_CatAnimation.IsPlaying() == false)
			m_CatAnimation.Play("GachapinWaitFront");

		// Runs once per expired wait, because resetting the count to 0 stops later frames from
		// entering again.
		if(m_CutTimeCount != 0 && this.GetDiffTime() <= 0)
		{
			foreach(var cutTimeObj in m_CutTimeObjects)
				cutTimeObj.SetActive(false);

			m_CutTimeCount = 0;
		}
	}

	public void ButtonReleased (ButtonManager iButton)
	{
		// This branch handles a tap on the row itself or on ButtonOK.
		if(iButton.GetComponent<OrderLineMenuGachapin>() != null ||
			iButton.name == "ButtonOK")
		{
			if(OrderAddMoney.sInstance != null) OrderAddMoney.sInstance.ResetAnimation();

			if(m_TimeCountFlag == true)
			{
				// A waiting row opens the ruby dialog instead of the order; the remaining time is
				// negated before GameController turns it into a shortage ruby count.
				UIController.OpenUseRubyDialog (GameController.getShortageRubyCount((-1) * GameController.GetDiffTime (this.m_RevisitTime)), this.gameObject, "skiptime_single", 0);		
				return;
			}

			if(m_MovingFlag == true)
			return;

			ShopOrderDialog shopOrderDialog = UIController.GetDialog<ShopOrderDialog>( "DialogShopOrder" );
			// If the shop order dialog already shows this cat with this order, closing the line
			// dialog is enough.
			if( shopOrderDialog != null &&
				m_Manager.name == shopOrderDialog.m_SelectCatName &&
				m_Manager.m_OrderId == shopOrderDialog.m_LastSetOrderId)
			{
				UIController.CloseDialog( "DialogOrderLine" , null );
				return;
			}

			// 他ダイアログを非アクティブにする
			OrderLineDialog dialogOrderLine = null;
			foreach( GameObject dialogObj in UIController.DialogList )
			{
				if( dialogObj.name == "DialogOrderLine" )
				{
					// The line dialog is shrunk to zero and deactivated, the background is turned
					// off, ShopOrderDialog is made the forefront panel and touch is re-enabled.
					dialogObj.transform.localScale = Vector3.zero;
					dialogOrderLine = dialogObj.GetComponent<OrderLineDialog>();

					BackGroundAnimation.sInstance.SetBg( false );
					Singleton<DialogManager>.I.ForefrontPanel = ShopOrderDialog.sInstance;
					TouchController.m_TouchableFlag = true;
					dialogObj.SetActive( false );
				}
			}

			// The dialog stack is cleared before the shop order dialog opens for this visitor.
			Singleton<DialogManager>.I.ClearStack();
			UIController.OpenShopOrderDialog( m_Manager );
			EL_Singleton<SoundManager>.GetInstance().Play( GachapinSettings.I.GetTapSEInOrderDialog() );

			// Textures of the hidden line dialog are released only after the new dialog has been
			// opened.
			if(dialogOrderLine != null) dialogOrderLine.TextureRelease();
		}
		else if(iButton.name == "ButtonByeBye")
		{
			TutorialController.CatByebye();
			ShopLineManager.sInstance.ByeBye ( m_Manager );
			// Runs after the line dialog has closed, and also closes the shop order dialog if it
			// shows this cat or money has already been added.
			UIController.CloseDialog( "DialogOrderLine" , () => {
				ShopOrderDialog shopOrderDialog = UIController.GetDialog<ShopOrderDialog>( "DialogShopOrder" );
				if( m_Manager.name == shopOrderDialog.m_SelectCatName ||
					(OrderAddMoney.sInstance != null && OrderAddMoney.sInstance.m_AlreadyAddMoneyFlag))
				{
					UIController.CloseDialog( "DialogShopOrder" , null );
				}
			} );
			TutorialController.OnCancelOrder( m_Manager );

			if(GameController.sInstance.m_OrderList.IsFishingOrder(this.m_Manager.m_OrderId))
			{
				Tutorial_FishingOrderComplete.OnFinishFishingOrder();
			}

			EL_Singleton<SoundManager>.GetInstance().Play( GachapinSettings.I.GetSEByeByeOrder() );
		}
		else if ( iButton.name == "ShortageButton" && m_TimeCountFlag == true )
		{
			// The shortage button acts only while the row is waiting, and asks for the same ruby
			// count as a row tap.
			UIController.OpenUseRubyDialog (GameController.getShortageRubyCount((-1) * GameController.GetDiffTime (this.m_RevisitTime)), this.gameObject, "skiptime_single",0);
		}
	}

	// スキップ時の動作を記述
	public void SkipTime()
	{
		// Rows that are not waiting are left alone, which lets SkipTimeAll call this on every
		// active row.
		if(m_TimeCountFlag == false)
		return;

		m_RevisitTime = GameController.GetNowTime();
		// Replaces the entry at m_WaitId with the current time paired with the fixed value 3900.
		ShopLineManager.sInstance.m_GachapinsWaitTimeList[m_WaitId] = new Pair<long, long>(GameController.GetNowTime(), 3900L);
		EL_Singleton<SoundManager>.GetInstance().Play( GachapinSettings.I.GetSESkipTime() );
	}

	public void SetOrderLineWait ( int id , long revisitTime, long maxRevisitTime , int cutTimeCount = 0)
	{
		base.SetOrderLineWait(id , revisitTime, maxRevisitTime );

		// All markers are hidden first, so no marker from an earlier, larger count stays visible;
		// cutTimeCount 2 with three markers shows only the first two.
		foreach(var cutTimeObj in m_CutTimeObjects)
			cutTimeObj.SetActive(false);

		for(int i = 0; i < cutTimeCount; ++i)
			m_CutTimeObjects[i].SetActive(true);

		m_CutTimeCount = cutTimeCount;
	}
	

	public override void SendSkipTimeActionLog(bool isSkipAll , string useRuby) {
		int usedCount = 0;
		
		// For skip-all, each row under StartPoint/ScrollObj that is waiting and has a positive
		// m_RevisitMaxTime counts once, so three such rows send 3; if ScrollObj is not found the
		// count stays 0. A single skip sends 1.
		if(isSkipAll)
		{
			//1つのマネージャーが「すべてスキップ」ボタンを持っているため。
			Transform scrollObj = UIController.GetDialog<OrderLineDialog>("DialogOrderLine").transform.FindChild("StartPoint/ScrollObj");
			if(scrollObj != null)
			{
				foreach( Transform child in scrollObj.transform)
				{
					OrderLineMenu lineManagerChild = child.GetComponent<OrderLineMenu>();
					
					if(lineManagerChild != null && lineManagerChild.m_TimeCountFlag == true && lineManagerChild.m_RevisitMaxTime > 0)
					{
						usedCount ++;
					}
				}
			}
		}else
		{
			usedCount = 1;		
		}
		WebRequest.sInstance.sendSkiptimeActionLog(UseRubyType.skiptime_visitor_event.ToString() , "" , "" , usedCount,useRuby);
	}

	// 内容を設定する
	public void SetOrderLineMenu ( OrderShopCharaManager order )
	{
		// Binding a new order clears the moving and waiting flags.
		m_Manager = order;
		m_OrderId = m_Manager.m_OrderId;
		m_MovingFlag = false;
		m_TimeCountFlag = false;

		OrderList list = GameController.sInstance.m_OrderList;

		// Lists are rebuilt compactly and slots equal to ItemList.NONE are skipped: with only
		// Order_0 and Order_2 set, index 1 holds Order_2, and its count sits at the same index.
		m_OrderItem.Clear();
		m_OrderItemCount.Clear();

		if(list.Param[m_OrderId].Order_0 != ItemList.NONE)
		{
			m_OrderItem.Add(list.Param[m_OrderId].Order_0);
			m_OrderItemCount.Add(list.Param[m_OrderId].OrderCount_0);
		}
		if(list.Param[m_OrderId].Order_1 != ItemList.NONE)
		{
			m_OrderItem.Add(list.Param[m_OrderId].Order_1);
			m_OrderItemCount.Add(list.Param[m_OrderId].OrderCount_1);
		}
		if(list.Param[m_OrderId].Order_2 != ItemList.NONE)
		{
			m_OrderItem.Add(list.Param[m_OrderId].Order_2);
			m_OrderItemCount.Add(list.Param[m_OrderId].OrderCount_2);
		}
		if(list.Param[m_OrderId].Order_3 != ItemList.NONE)
		{
			m_OrderItem.Add(list.Param[m_OrderId].Order_3);
			m_OrderItemCount.Add(list.Param[m_OrderId].OrderCount_3);
		}

		OrderShopGachapinManager orderGachapin = order.GetComponent<OrderShopGachapinManager> ();
		SetOrderLineMenu (orderGachapin);
	}

	// 内容を設定する
	private void SetOrderLineMenu (OrderShopGachapinManager order)
	{
		OrderList list = GameController.sInstance.m_OrderList;
		ItemListParam item = GameController.sInstance.m_ItemList;

		// スプライトをセットして
		exSpriteBorder border = this.GetComponent<exSpriteBorder>();
		border.color = PAPER_COLOR;
		border.SetBorder ( m_NormalMemoBorder, border.atlas );

		foreach(Transform child in this.transform)
		{
			switch(child.name)
			{
			case "ButtonByeBye":
			case "ButtonOK":
			case "CatParent":
			case "Lines":
				child.gameObject.SetActive(true);
				break;
			case "Exp":
				child.gameObject.SetActive(true);
				TextMeshHelper exp_diff_text = child.FindChild("Text").GetComponent<TextMeshHelper>();
				exp_diff_text.Color = NORMAL_TEXT_COLOR;
				exp_diff_text.OutlineColor = NORMAL_OUTLINE_COLOR;
				exp_diff_text.SetText(list.Param[m_OrderId].ExperiencePoint.ToString());
				
				break;
			// Item_0 is always filled, so an order needs at least one non-empty slot; Item_1 to
			// Item_3 appear only when the compacted list reaches their index.
			case "Item_0":
				SetUpItem(child, 0);
				break;
			case "Item_1":
				if(1 < m_OrderItem.Count){
					SetUpItem(child, 1);
				}else{
					child.gameObject.SetActive(false);
				}
				break;
			case "Item_2":
				if(2 < m_OrderItem.Count){
					SetUpItem(child, 2);
				}else{
					child.gameObject.SetActive(false);
				}
				break;
			case "Item_3":
				if(3 < m_OrderItem.Count){
					SetUpItem(child, 3);
				}else{
					child.gameObject.SetActive(false);
				}
				break;
			case "Money":
				child.gameObject.SetActive(true);
				string money = ShopOrderManager.sInstance.GetOrderMoney(m_OrderId).ToString();
				TextMeshHelper money_diff_text = child.FindChild("Text").GetComponent<TextMeshHelper>();
				// Six or more digits use size 8, so 123456 gets 8 and 99999 gets 9.
				money_diff_text.GetComponent<TextMesh>().characterSize = (float)(money.Length >= 6 ? 8 : 9);
				money_diff_text.Color = INCREASE_TEXT_COLOR;
				money_diff_text.OutlineColor = NORMAL_OUTLINE_COLOR;
				money_diff_text.SetText(money);
				
				break;
			case "SpecialItems":
				child.gameObject.SetActive(true);
				int i = 0;
				// The i-th child shows the i-th special present; it is hidden when the list is
				// shorter than that or the ItemId is -1.
				foreach(Transform child2 in child) {
					// スペシャルアイテムが無い場合非表示に
					if (m_Manager.m_SpecialItemList.Count <= i ||
						m_Manager.m_SpecialItemList[i].ItemId == -1) {
						child2.gameObject.SetActive(false);
					}else{
						// スペシャルアイテムがある場合はアイコンを表示
						child2.gameObject.SetActive(true);
						OrderShopModel.SpecialPresent specialPresent = m_Manager.m_SpecialItemList[i];

						ItemList objectItem = item.Param[specialPresent.ItemId].ObjectName;
						Transform specialTransform = child2.FindChild("Item");
						ItemIconSprite specialIconSprite = specialTransform.GetComponent<ItemIconSprite>();

						// A hidden present shows a red present box at 50 instead of the item icon
						// at 60.
						if(specialPresent.HideIcon == false) {
							specialIconSprite.SetSprite(objectItem, new Vector2(60, 60) );
						}else{
							specialIconSprite.SetImage("PresentBoxRed",new Vector2(50, 50));
						}

						// The child named Item_0 gets the blue label and every other child the red
						// one.
						child2.GetComponent<exSprite>().color = 
							child2.name == "Item_0" ? DEFAULT_SHOP_LABEL_COLOR_BLUE : DEFAULT_SHOP_LABEL_COLOR_RED;

						child2.FindChild("Item_Coin").gameObject.SetActive(false);


					}
					i++;
				}
				break;
			case "Timer":
				child.gameObject.SetActive(false);
				break;
			case "Title":
				child.gameObject.SetActive(true);
				TextMeshHelper title = child.GetComponent<TextMeshHelper>();
				title.Color = TITLE_COLOR;
				title.SetTextByKeyString( "NORMAL_MEMO_TITLE" );
				break;
			}
		}
	}

	public override void SkipTimeAll ()
	{
		// Walks the sibling rows under the same parent and skips only active Gachapin rows;
		// SkipTime itself ignores rows that are not waiting.
		foreach(Transform child in this.transform.parent)
		{
			OrderLineMenuGachapin line = child.GetComponent<OrderLineMenuGachapin>();
			if(line != null && child.gameObject.activeSelf == true)
				line.SkipTime();
		}
	}
}
