/*
 * Shows a caution popup whose content depends on a CautionType. It can show a target item icon
 * with a red count badge, a main caution text, a hint text or hint sprite, and for some types a
 * ruby button priced from what the player is missing. Callers choose the content through
 * SetDialogType, which logs the request, stores the type, data and callback, clears the layout and
 * then runs the branch for that type. ButtonReleased later reads the stored type, target item and
 * ruby count to either close the dialog (firing the callback once) or pass control to a ruby-use
 * or ruby-shop dialog. The lifecycle overrides hide icon renderers on open, and on close they
 * restore the shutter and deactivate the dialog object.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CautionDialog : DialogBase {

	/// <summary>
	/// Data dictionary from the latest SetDialogType call, stored as the same reference the caller
	/// passed.
	/// </summary>
	private Dictionary<string,int> m_DataList;
	/// <summary>
	/// Fired only from the CloseButton branch and then cleared, so it runs at most once per
	/// SetDialogType; the RubyButton and AddRuby branches close without calling it.
	/// </summary>
	private System.Action m_Callback;	//!< ボタン押下時のコールバック

	/// <summary>
	/// Selects the branch of SetDialogType that fills the dialog, and in ButtonReleased it selects
	/// the tutorial hooks and the ruby dialog. NONE is the value left after a close. The integer
	/// value of the type is sent in the CAUTION log entry, so reordering members changes the values
	/// that get logged.
	/// </summary>
	public enum CautionType
	{
		NONE = -1,

		EMPTY_CROPS = 0,
		EMPTY_CATS_BUY,
		EMPTY_CATS_WAIT,
		EMPTY_MULTI_CATS_BUY,
		EMPTY_MULTI_CATS_WAIT,
		SHORTAGE_ORDER_ITEM,
		EMPTY_ANIMAL_HOUSE,
		SHORTAGE_MONEY,
		SHORTAGE_RUBY,
		SHORTAGE_FACILITY_ITEM,
		FULL_FACILITY,
		SHORTAGE_TOOL,
		EMPTY_BAIT,
		BROKEN_ROD,
		EXIST_REPAIR_ROD,
		HINT_BUYABLE_ROD,
		HINT_EQUIPABLE_ROD,
		HINT_LOSE_FISHING,
		EMPTY_FLOWER_SEED,
		SHORTAGE_EVENT_CURRENCY,
		EMPTY_EXPLORER_SCOOP,
		SHORTAGE_BOAT_FACILITY_ITEM,
		BOAT_IS_SAILING
	}

	private enum CurrencyType
	{
		NONE = -1,

		RUBY = 0,	//	ルビー
		MONEY		//	お金
	}

	private enum ItemType
	{
		NONE = -1,

		CROPS = 0,	//	作物
		EGG,		//	卵
		MILK,		//	牛乳
		HONEY,		//	蜂蜜
		PORK,		//	豚肉
		BANANA,		//	バナナ
		APPLE,		//	りんご
		CACAO,		//	カカオ
		FOOD,		//	施設
		COCONUT,	//	ココナッツ
	}

	public override bool IsPanelStackEnable{get{return false;}}

	//貨幣確認
	public override bool IsMoneyEnable()
	{
		return false;
	}

	//! ポップアップ表示状態
	public ShutterParentManager m_Shutter;
	// ! 情報欄
	public Transform m_InformationMain;

	#region Sprite
	// ! 対象アイテム名
	private ItemList m_TargetItem;
	// ! 対象アイテム :スプライト (単一用)
	public ItemIconSprite m_TargetItemSprite;
	// ! 対象アイテム :テキスト
	public TextMeshHelper m_TargetItemCount;
	// ! 対象アイテム : カウンター窓
	public exSpriteBorder m_TargetItemCounterBorder;
	// ! 本文テキスト
	public TextMeshHelper m_CautionText;
	// ! ヒント :テキスト
	public TextMeshHelper m_HintText;
	// ! ヒント :スプライト
	public exSprite m_HintSprite;
	// ! ヒント :スプライト(施設用)
	public GameObject m_HintIcon;
	#endregion


	// アイコンのデフォルト座標
	private Vector3 m_IconDefaultPosition = new Vector3(0f, 5f, -1f);
	// アイコンが左にずれる時の座標
	private Vector3 m_IconLeftPosition = new Vector3(-110f, 5f, -1f);

	//! ダイアログの種類
	private CautionType m_CautionType = CautionType.NONE;
	// ! メインアトラス
	public exAtlas m_MainAtlas;
	// ! UIアトラス
	public exAtlas m_UIAtlas;

	// ! 足らない施設素材のアイテムアイコン
	public Transform m_FacilityMaterialItems;

	// ! DEFAULTのヒント画像サイズ
	private Vector2 m_DefaultHintSpriteSize = new Vector2(2.0f, 2.0f);

	// 足りない動物小屋作成数
	private int m_AddSiloCount = 50;
	// 足りない畜舎作成数
	private int m_AddBarnCount = 50;

	// ! 不足ルビーガイド使用ボタン
	public GameObject m_UseRubyButton;
	// ! ルビー購入ボタン
	public GameObject m_AddRubyButton;
	// ! 不足ルビーガイドの使用ルビー表示テキスト
	public TextMeshHelper m_RubyCountFont;
	// ! 不足ルビーガイドの使用ルビー枚数
	private int m_RubyCount;






	/// <summary>
	/// ダイアログが開かなくなる前に呼ばれる
	/// </summary>
	protected override void StartOpen()
	{
		// The shutter is looked up again on every open and replaces the inspector value;
		// FinishClose and the RubyButton branch act on the shutter found here.
		m_Shutter = UIController.sInstance.m_ShutterParent.GetComponent<ShutterParentManager>();	// アイテムリストの開閉
		// The shutter is left untouched while the processing-facility UI is active. FinishClose
		// and the RubyButton branch make the same check before restoring its slide.
		if(!ProcessingFacilityUI2.isActive())
		{
			m_Shutter.AutoClose(true);
		}

		// Only renderers are turned off here, not GameObjects. SetDialogType later switches the
		// objects on or off, and its facility-material branch turns the renderer of each shown
		// icon off again.
		foreach(Transform iTrans in m_FacilityMaterialItems)
		{
			ItemIconSprite iTarget = iTrans.GetComponent<ItemIconSprite>();
			if(iTarget != null)
			{
				iTarget.GetComponent<Renderer>().enabled = false;
			}
		}

		if(m_TargetItemSprite != null)
		{
			m_TargetItemSprite.GetComponent<Renderer>().enabled = false;
		}
	}

	/// <summary>
	/// ダイアログが開く処理中に呼ばれる
	/// </summary>
	protected override void Open()
	{
	}

	/// <summary>
	/// ダイアログが開いた後に呼ばれる
	/// </summary>
	protected override void FinishOpen()
	{

	}

	/// <summary>
	/// ダイアログが開いている間に常に呼ばれる
	/// </summary>
	protected override void Opened()
	{
		// CheckTouch is inherited and is the only work done on each frame while the dialog is
		// open.
		CheckTouch();
	}

	/// <summary>
	/// ダイアログが閉じなくなる前に呼ばれる
	/// </summary>
	protected override void StartClose()
	{

	}

	/// <summary>
	/// ダイアログが閉じる処理中に呼ばれる
	/// </summary>
	protected override void Close()
	{

	}

	/// <summary>
	/// ダイアログが閉じた後に呼ばれる
	/// </summary>
	protected override void FinishClose()
	{
		// Undoes what the material-icon branches of SetDialogType switched on and gives the
		// shutter its slide back (unless the processing-facility UI is active), then deactivates
		// the dialog's own GameObject.
		m_FacilityMaterialItems.gameObject.SetActive(false);
		if(!ProcessingFacilityUI2.isActive())
		{
			m_Shutter.SetSlideParam(true);
		}
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// ボタンが押された際の挙動
	/// </summary>
	/// <param name="iButton">I button.</param>
	public override void ButtonReleased(ButtonManager iButton)
	{
		// Branches on the GameObject name of the pressed button, so renaming a button in the scene
		// makes its case unreachable; a name that matches no case does nothing.
		switch(iButton.name)
		{
		case "CloseButton" :
			// The tutorial hooks run before m_CautionType is reset a few lines below, because they
			// test which caution was shown.
			if(m_CautionType == CautionType.EMPTY_BAIT && !TutorialController.IsTutorialEnd("FishingLostBait"))
			{
				// 釣り餌がない
				Tutorial_FishingLostBait.OnCloseCaution();
			}
			if(m_CautionType == CautionType.BROKEN_ROD && !TutorialController.IsTutorialEnd("FishingRepairRod"))
			{
				// 釣り竿が壊れた
				Tutorial_FishingRepairRod.OnCloseCaution();
			}

			// Only the close path clears the type; RubyButton and AddRuby leave it as it was.
			m_CautionType = CautionType.NONE;
			if(m_Callback != null)	//	コールバックが登録されていれば
			{
				m_Callback();	//	結果を呼び出し元に送る
				// Cleared after the call so that a second CloseButton press cannot fire the same
				// callback again.
				m_Callback = null;
			}
			// Touch flags are reset before the dialog closes so the UI touch state does not carry
			// over after the popup is gone.
			TouchController.sInstance.ResetUITouchFlags();
			UIController.CloseDialog(name);
			break;
		case "RubyButton" :
			// 不足ルビーガイド使用ボタン
			Native.TrackPageView("/Caution/" + m_CautionType.ToString());
			// Both logs use the path /Caution/ plus the enum name, for example
			// /Caution/SHORTAGE_TOOL.
			WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(LogController.LogDataType.DIALOG_VIEW, 0, 0, "/Caution/" + m_CautionType.ToString() , null) + "]");

			// Repeats the cleanup from FinishClose for the material icons and the shutter, because
			// this branch passes control on to another dialog.
			m_FacilityMaterialItems.gameObject.SetActive(false);
			if(!ProcessingFacilityUI2.isActive())
			{
				m_Shutter.SetSlideParam(true);
			}
			// Each case opens the use-ruby dialog with the m_RubyCount computed in SetDialogType.
			// BOAT_IS_SAILING and any type not listed keep this dialog open.
			switch(m_CautionType)
			{
				// 道具不足
			case CautionType.SHORTAGE_TOOL :
				// Only AX and PICKAX open a ruby dialog; any other tool target still closes this
				// dialog without opening one.
				if(m_TargetItem == ItemList.AX)
				{
					// 斧
					UIController.OpenUseRubyDialog(m_RubyCount, null, "ShortageAx");
				}
				else if(m_TargetItem == ItemList.PICKAX)
				{
					// つるはし
					UIController.OpenUseRubyDialog(m_RubyCount, null, "ShortagePickAx");
				}
				UIController.CloseDialog(name);
				break;
				// 空っぽのスコップ
			case CautionType.EMPTY_EXPLORER_SCOOP :
				// The scoop tier is taken from m_TargetItem, which the EMPTY_EXPLORER_SCOOP branch
				// of SetDialogType stored. A target that is none of the three tiers closes this
				// dialog without opening a ruby dialog.
				if(m_TargetItem == ItemList.EXPLORERSCOOP)
				{
					// スコップ
					UIController.OpenUseRubyDialog(m_RubyCount, null, "ShortageScoop");
				}
				else if(m_TargetItem == ItemList.EXPLORERSCOOPGOOD)
				{
					// たんけんのスコップ・良
					UIController.OpenUseRubyDialog(m_RubyCount, null, "ShortageScoopGood");
				}
				else if(m_TargetItem == ItemList.EXPLORERSCOOPBEST)
				{
					// たんけんのスコップ・最高
					UIController.OpenUseRubyDialog(m_RubyCount, null, "ShortageScoopBest");
				}
				UIController.CloseDialog(name);
				break;
				// 建造物に必要な素材不足
			case CautionType.SHORTAGE_FACILITY_ITEM :
				// The second argument is the GameObject the ruby dialog is opened for: the
				// processing-facility UI here, the fishery manager for boat materials, and the
				// matching order item in the order case.
				UIController.OpenUseRubyDialog(m_RubyCount, ProcessingFacilityUI2.sInstance.gameObject, "shortage");
				UIController.CloseDialog(name);
				break;
				// 船用施設に必要な素材不足
			case CautionType.SHORTAGE_BOAT_FACILITY_ITEM :
				UIController.OpenUseRubyDialog(m_RubyCount, FisheryManager.sInstance.gameObject, "shortageRepair");
				UIController.CloseDialog(name);
				break;
				// 配送船が出発中
			case CautionType.BOAT_IS_SAILING :
				break;
				// オーダー内容不足
			case CautionType.SHORTAGE_ORDER_ITEM :
				// The order dialog's item sprites are matched against m_TargetItem through their
				// OrderUserItem component. The inner break only leaves the foreach, so only the
				// first match opens a ruby dialog. If nothing matches, this dialog stays open.
				ShopOrderDialog iDialogShopOrderScript = UIController.GetDialog<ShopOrderDialog>("DialogShopOrder");
				exSprite[] iItemSprite = iDialogShopOrderScript.m_ShopItemSprite;
				foreach(exSprite iSprite in iItemSprite)
				{
					OrderUserItem iOrderItem = iSprite.GetComponent<OrderUserItem>();

					if(iOrderItem != null && m_TargetItem == iOrderItem.m_Item)
					{
						UIController.OpenUseRubyDialog(m_RubyCount, iOrderItem.gameObject, "shortage");
						UIController.CloseDialog(name);
						break;
					}
				}
				break;
			default :
				break;
			}
			break;
		case "AddRuby" :
			// ルビー追加
			UIController.OpenDialog("DialogAddRuby", null);
			// Opens the ruby shop and closes this dialog; the callback is not called and the
			// stored type is kept.
			UIController.CloseDialog(name);
			break;
		}
	}

	/// <summary>
	/// 不足アイテム画像のセット
	/// </summary>
	/// <param name="sprite">Sprite.</param>
	/// <param name="name">Item name.</param>
	private void SetHintSprite(exSprite sprite, string name)
	{
		// Chooses where the sprite comes from. A name that SpriteUtility.SearchAtlas finds is
		// loaded through the dynamic-atlas path after cancelling any earlier load. Any other name
		// is looked up by GUID in m_UIAtlas. FixedUpdate reports when a dynamic load has finished.
		SpriteUtility.SpriteInfo iSpriteData = SpriteUtility.SearchAtlas(name);
		if(iSpriteData != null)
		{
			// Cancelling first stops an earlier pending load from finishing later and overwriting
			// the sprite set here.
			sprite.CancelLoad();                     //これから設定するスプライトは、以前貼り付けてたものと違うので、キャンセル
			SpriteUtility.SetSpriteFromName(sprite, name, ItemMaterialType.Default);
			sprite.LoadDynamicSprite();				//!< このスプライトが動的アトラスからのもの
		}
		else
		{
			sprite.SetSprite(m_UIAtlas, m_UIAtlas.GetGUIDByName(name));
		}
	}

	/// <summary>
	/// Works with the LoadDynamicSprite call in SetHintSprite. On each fixed step, if m_HintSprite
	/// reports its load as complete, the dynamic sprite manager is notified of the finished blit.
	/// The check repeats on every step while the component runs, not just once.
	/// </summary>
	private void FixedUpdate()
	{
		//スプライト更新チェック
		//ロード完了していたら戻す
		if(m_HintSprite.IsLoadComplete()){
			DynamicAtlas.DynamicSpriteManager.NotifyBlitComplete(m_HintSprite);
		}
	}

	/// <summary>
	/// カーテンの種類を設定
	/// </summary>
	public void SetDialogType(CautionType type, Dictionary<string,int> data = null, System.Action callback = null)
	{
		// Builds the debug string for the CAUTION log. With several entries each pair ends in a
		// slash: {ItemId:5, NeedCount:3} gives "ItemId:5/NeedCount:3/". A single entry gives
		// "ItemId:5" with no slash. Null or empty data gives an empty string. The order of pairs
		// follows the dictionary's enumeration order.
		string iDebugStr = string.Empty;
		if(data != null && data.Count > 0)
		{
			foreach(KeyValuePair<string,int> iData in data)
			{
				if(data.Count > 1){
					iDebugStr += string.Format("{0}:{1}/",iData.Key,iData.Value);
				}else{
					iDebugStr += string.Format("{0}:{1}",iData.Key,iData.Value);
				}
			}
		}
		// The log entry is sent before any branch checks the data, so a call whose data is missing
		// is still logged.
		WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(LogController.LogDataType.CAUTION, (int)type, 0, iDebugStr) + "]");

		// Stored for ButtonReleased, which uses the type to pick the tutorial hooks and the ruby
		// branch, and fires the callback on CloseButton.
		m_CautionType = type;
		m_DataList = data;
		m_Callback = callback;

		ItemListParam iItemList = GameController.sInstance.m_ItemList;
		int iCount = 0;
		// Every information child is deactivated and both ruby buttons are hidden, so each call
		// starts from a blank layout. Each branch then switches back on only what it uses.
		foreach(Transform iTrans in m_InformationMain)
		{
			iTrans.gameObject.SetActive(false);
		}
		m_UseRubyButton.SetActive(false);
		m_AddRubyButton.SetActive(false);

		// Defaults shared by every branch: a ruby price of 1 unless a branch recomputes it, the
		// hint sprite, text and icon visible, and the standard hint line spacing and position. The
		// four-icon material layout changes the spacing and position.
		m_RubyCount = 1;
		m_HintSprite.gameObject.SetActive(true);
		m_HintText.gameObject.SetActive(true);
		m_HintIcon.gameObject.SetActive(true);
		m_HintText.GetComponent<TextMesh>().lineSpacing = 0.8f;
		m_HintText.transform.localPosition = new Vector3(-280f, 0f, -0.1f);

		// Cases that read data check only that it is non-null. A missing key throws
		// KeyNotFoundException from the Dictionary indexer. A type with no case, such as NONE,
		// leaves the blank layout.
		switch(type)
		{
		// A count of -1 hides the badge in SetTargetItem, so only the cat icon is shown.
		case CautionType.EMPTY_CATS_BUY :
			// ネコの数が足りない
			SetTargetItem(true, ItemList.NYANKO, -1);
			m_CautionText.SetTextByKeyString("CAUTION2");
			m_HintText.SetTextByKeyString("HINT5");
			m_HintSprite.scale = m_DefaultHintSpriteSize;
			SetHintSprite(m_HintSprite, "COMMON_SHOP");
			break;
		case CautionType.EMPTY_CATS_WAIT :
			// ネコの数が足りない
			SetTargetItem(true, ItemList.NYANKO, -1);
			m_CautionText.SetTextByKeyString("CAUTION2");
			m_HintText.SetTextByKeyString("HINT4");
			m_HintSprite.scale = m_DefaultHintSpriteSize;
			SetHintSprite(m_HintSprite, "COMMON_TIME");
			break;
		case CautionType.EMPTY_MULTI_CATS_BUY :
			// data must contain CatCount. It is used as the red badge count and also as the
			// argument of CAUTION8.
			if(data != null)
			{
				// 複数ネコの数が足りない
				SetTargetItem(true, ItemList.NYANKO, data["CatCount"]);
				SetFormatText(m_CautionText, GameString.GetString("CAUTION8"), new string[] { data["CatCount"].ToString() });
				m_HintText.SetTextByKeyString("HINT5");
				m_HintSprite.scale = m_DefaultHintSpriteSize;
				SetHintSprite(m_HintSprite, "COMMON_SHOP");
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		case CautionType.EMPTY_MULTI_CATS_WAIT :
			if(data != null)
			{
				// 複数ネコの数が足りない
				SetTargetItem(true, ItemList.NYANKO, data["CatCount"]);
				SetFormatText(m_CautionText, GameString.GetString("CAUTION8"), new string[] { data["CatCount"].ToString() });
				m_HintText.SetTextByKeyString("HINT4");
				m_HintSprite.scale = m_DefaultHintSpriteSize;
				SetHintSprite(m_HintSprite, "COMMON_TIME");
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		case CautionType.EMPTY_CROPS :
			if(data != null)
			{
				// ある作物の在庫数が０
				ItemList iItemId = iItemList.Param [data ["ItemId"]].ObjectName;
				// ItemId is an index into the item parameter table, and that entry's ObjectName is
				// the item shown.
				SetTargetItem(true, iItemId);
				SetFormatText(m_CautionText, GameString.GetString("CAUTION0"), new string[] { iItemId.ToString() });
				// 畑の数をカウント
				iCount = GameController.GetFieldItemCount(iItemId);
				if (iCount > 0)
				{
					// 畑に１個でも存在する
					SetFormatText(m_HintText, GameString.GetString("HINT12"), new string[] { iItemId.ToString() });
					m_HintSprite.scale = m_DefaultHintSpriteSize;
					SetHintSprite(m_HintSprite, "COMMON_TIME");
				}
				else
				{
					// 全てない
					m_HintText.SetTextByKeyString("HINT1");
					m_HintSprite.scale = m_DefaultHintSpriteSize;
					SetHintSprite(m_HintSprite, "COMMON_SHOP");
				}
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		case CautionType.EMPTY_FLOWER_SEED :
			if(data != null)
			{
				// ある花の種の在庫数が０
				ItemList iItemId = iItemList.Param [data ["ItemId"]].ObjectName;
				SetTargetItem(true, iItemId);
				SetFormatText(m_CautionText, GameString.GetString("CAUTION14"), new string[] { iItemId.ToString() });
				SetFormatText(m_HintText, GameString.GetString("HINT_FLOWER"), new string[] { iItemId.ToString() });
				// The flower-seed caution uses text only, so the hint sprite is hidden.
				m_HintSprite.gameObject.SetActive(false);
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		case CautionType.EMPTY_EXPLORER_SCOOP :
			if(data != null)
			{
				// （主に特産品を探す場合に使用）探検のスコップが不足している
				m_TargetItem = iItemList.Param [data ["ItemId"]].ObjectName;
				// m_TargetItem is kept for the RubyButton branch, which picks the scoop-tier ruby
				// dialog from it. SetTargetItem is called with its default count 0, so the badge
				// shows 0.
				SetTargetItem(true, m_TargetItem);
				SetFormatText(m_CautionText, GameString.GetString("CAUTION14"), new string[] { m_TargetItem.ToString() });
				SetFormatText(m_HintText, GameString.GetString("HINT_EXPLORERTOOL"), new string[] { m_TargetItem.ToString() });
				m_HintSprite.gameObject.SetActive(false);

				// The price is for one unit. It casts the raw ItemId to ItemList, while the
				// displayed item comes from the table's ObjectName.
				m_RubyCount = GameController.GetRubyPrice((ItemList)data["ItemId"]);
				m_RubyCountFont.SetText(m_RubyCount.ToString());

				// Shown here without a price check, unlike the material cases, which show it only
				// when the price is above zero.
				m_UseRubyButton.SetActive(true);
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		case CautionType.SHORTAGE_BOAT_FACILITY_ITEM :
			// 船用施設に必要な素材が不足している
			if(data != null)
			{
				// The single target icon is hidden, and the row of material icons takes its place.
				SetTargetItem(false);
				m_FacilityMaterialItems.gameObject.SetActive(true);

				// Three default x slots at y 130. The switch below moves them so that fewer icons
				// are centred.
				Vector3[] iMaterialPosition = new Vector3[]{
					new Vector3(-250f, 130f, -1f),
					new Vector3(-85f, 130f, -1f),
					new Vector3(85f, 130f, -1f),
				};
				
				// data.Count / 2 is used as the icon count, which assumes every material key comes
				// with its ShortageCount key. For example {A, ShortageCountA, B, ShortageCountB}
				// gives 2, which places the icons at x -85 and 85. Counts outside 1 to 3 keep the
				// defaults.
				switch(data.Count / 2)
				{
				case 1 :
					iMaterialPosition[0] = new Vector3(0f, 130f, -1f);
					break;
				case 2 :
					iMaterialPosition[0] = new Vector3(-85f, 130f, -1f);
					iMaterialPosition[1] = new Vector3(85f, 130f, -1f);
					break;
				case 3 :
					iMaterialPosition[0] = new Vector3(-120f, 130f, -1f);
					iMaterialPosition[1] = new Vector3(0f, 130f, -1f);
					iMaterialPosition[2] = new Vector3(120f, 130f, -1f);
					break;
				}
				
				iCount = 0;
				string iText = string.Empty;
				
				// Every child of m_FacilityMaterialItems whose name is a key in data is shown in
				// the next slot, in child order, and children without a key are hidden. The key's
				// value is an item-table index. An optional ShortageCount<name> key fills that
				// child's counter text.
				foreach(Transform iItemTrans in m_FacilityMaterialItems)
				{
					if(data.ContainsKey(iItemTrans.name))
					{
						ItemList iItem = iItemList.Param [data [iItemTrans.name]].ObjectName;
						iItemTrans.GetComponent<ItemIconSprite>().SetSprite(iItem);
						iItemTrans.localPosition = iMaterialPosition[iCount];
						iItemTrans.gameObject.SetActive(true);
						
						// Collects one hint line per shown material, using the facility wording of
						// GetShortageItemHintText.
						iText += GetShortageItemHintText(iItem, true) + "\n";
						iCount++;
						
						if(data.ContainsKey("ShortageCount"+iItemTrans.name))
						{
							TextMeshHelper iCounter = iItemTrans.FindChild("CounterBorder/CounterText").GetComponent<TextMeshHelper>();
							iCounter.SetText(data["ShortageCount" + iItemTrans.name].ToString());
						}
					}
					else
					{
						iItemTrans.gameObject.SetActive(false);
					}
				}
				
				// When four icons are shown, the line spacing drops to 0.6 and the text moves up
				// to y 5 so that four hint lines fit. Otherwise the spacing stays at 0.8.
				if(iCount == 4)
				{
					m_HintText.GetComponent<TextMesh>().lineSpacing = 0.6f;
					m_HintText.transform.localPosition = new Vector3(-280f, 5f, -0.1f);
				}
				else
				{
					m_HintText.GetComponent<TextMesh>().lineSpacing = 0.8f;
				}
				
				// Removes the newline after the last hint line. This needs at least one matched
				// icon: with none, LastIndexOf returns -1 and Remove throws
				// ArgumentOutOfRangeException.
				iText = iText.Remove(iText.LastIndexOf("\n"));
				
				m_CautionText.SetTextByKeyString("CAUTION7");
				m_HintText.SetText(iText);
				
				m_HintSprite.gameObject.SetActive(false);

				// 必要なおさかなルビー
				m_RubyCount = 0;
				
				// The ruby price is recomputed from the boat in use, not from data. If the boat's
				// AnyThingShopType is NONE, each of its three material slots that is not NONE adds
				// its unit price times the amount still missing. For example, needing 5 of an item
				// priced at 2 while owning 3 adds 2 × (5 − 3) = 4.
				ItemList iUsingBoatId = FisheryController.sInstance.m_UsingBoat;
				if(iItemList.Param [(int)iUsingBoatId].AnyThingShopType == ShopType.NONE)
				{
					ItemList iItemId = iItemList.Param [(int)iUsingBoatId].Material_0;
					int iItemCount = 0;
					for(int i = 0; i < 3; i++)
					{
						iItemId = i == 0 ? iItemList.Param [(int)iUsingBoatId].Material_0 : (
							i == 1 ? iItemList.Param [(int)iUsingBoatId].Material_1 : iItemList.Param [(int)iUsingBoatId].Material_2 );
						iItemCount = i == 0 ? iItemList.Param [(int)iUsingBoatId].MaterialCount_0 : (
							i == 1 ? iItemList.Param [(int)iUsingBoatId].MaterialCount_1 : iItemList.Param [(int)iUsingBoatId].MaterialCount_2 );
						if(iItemId != ItemList.NONE && PlayerController.GetItemCount(iItemId) < iItemCount)
						{
							m_RubyCount += GameController.GetRubyPrice(iItemId) * (iItemCount - PlayerController.GetItemCount(iItemId));
						}
					}
				}
				else if(iItemList.Param [(int)iUsingBoatId].AnyThingShopType == ShopType.FLOWER)
				{
					// A boat of the FLOWER shop type takes its requirements from
					// LoadLotFloristGoods instead, and each entry is summed the same way. Any
					// other shop type leaves the price at 0.
					Dictionary<ItemList, int> flowerList = FlowerBedSettingsUtil.I.LoadLotFloristGoods(iUsingBoatId);

					foreach(var item in flowerList)
					{
						var key   = item.Key;
						var value = item.Value;

						if(key != ItemList.NONE && PlayerController.GetItemCount(key) < value)
						{
							m_RubyCount += GameController.GetRubyPrice(key) * (value - PlayerController.GetItemCount(key));
						}
					}
				}
				m_RubyCountFont.SetText(m_RubyCount.ToString());
				
				// Hidden when nothing is missing, so a price of zero never offers a purchase.
				m_UseRubyButton.SetActive(m_RubyCount > 0);
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		// Unlike the other cases that read data, this one logs no error when data is null and
		// leaves the blank layout.
		case CautionType.BOAT_IS_SAILING :
			// 配送船が出航中
			if(data != null)
			{
				// ItemId is cast straight to ItemList here, instead of being looked up in the item
				// table as in most other cases.
				ItemList iBoatId = (ItemList)data["ItemId"];
				SetTargetItem(true, iBoatId, -1);
				// Only the two listed boats get a custom icon scale; any other boat keeps the
				// scale it had.
				switch(iBoatId)
				{
				case ItemList.FISHERYBOAT1 :
					m_TargetItemSprite.SetScale(new Vector2(200f, 200f));
					break;
				case ItemList.FISHERYBOAT2 :
					m_TargetItemSprite.SetScale(new Vector2(180f, 180f));
					break;
				}
				SetFormatText(m_CautionText, GameString.GetString("CAUTION16"), new string[] { iBoatId.ToString() });
				SetFormatText(m_HintText, GameString.GetString("HINT22"), new string[] { iBoatId.ToString() });
				m_HintSprite.gameObject.SetActive(false);
			}
			break;
		case CautionType.SHORTAGE_ORDER_ITEM :
			if(data != null)
			{
				// オーダーに必要なアイテムが不足している
				m_TargetItem = iItemList.Param [data ["ItemId"]].ObjectName;
				// The icon is set directly and then again through SetTargetItem, which also shows
				// a badge reading 0. For fish, both the caution text and the icon may be replaced
				// below.
				m_TargetItemSprite.SetSprite(m_TargetItem);
				SetTargetItem(true, m_TargetItem);
				SetFormatText(m_CautionText, GameString.GetString("CAUTION0"), new string[] { m_TargetItem.ToString() });
				m_HintText.SetText(GetShortageItemHintText(m_TargetItem));
				// Animal and tree products keep the hint from GetShortageItemHintText and hide the
				// hint sprite. Other items branch on their table ShopType or facility id.
				switch(m_TargetItem)
				{
				case ItemList.BANANA :
				case ItemList.APPLE :
				case ItemList.CACAO :
				case ItemList.EGG :
				case ItemList.HONEY :
				case ItemList.MILK :
				case ItemList.PORK :
				case ItemList.COCONUT :
				case ItemList.PEAR :
					m_HintSprite.gameObject.SetActive(false);
					break;
				// Fish read the data keys Sea and SeaKind. Sea == 1 shows the sea-fishing caution
				// with the boat hint. Any other value shows the bait from OrderUserItem.GetBait as
				// the target icon, with the bait-factory hint. Crop, flower and factory items only
				// hide the hint sprite.
				default :
					// ↓ 釣りエサも兼ねている
					if(iItemList.Param [(int)m_TargetItem].ShopType == ShopType.FISH)
					{
						// 釣った獲物
						bool iIsSea = data["Sea"] == 1;
						ItemList iSeaKind = (ItemList)data["SeaKind"];
						// A fish hides the badge that the earlier SetTargetItem call showed.
						SetTargetItem(true, m_TargetItem, -1);
						m_HintSprite.gameObject.SetActive(true);
						if(iIsSea)
						{
							SetFormatText(m_CautionText, GameString.GetString("HINT_FISH"), new string[] {m_TargetItem.ToString(),iSeaKind.ToString()});
							m_HintSprite.scale = new Vector2(1.0f, 1.0f);
							SetHintSprite(m_HintSprite, "pelagickanban");
							string iText = string.Format(GameString.GetString("HINT_BOAT"), GameString.GetString(iSeaKind.ToString()));
							m_HintText.SetText(iText);
							break;
						}
						else
						{
							ItemList iLureId = OrderUserItem.GetBait(m_TargetItem);
							SetFormatText(m_CautionText, GameString.GetString("HINT_FISH"), new string[] {m_TargetItem.ToString(),iLureId.ToString()});
							m_HintSprite.scale = new Vector2(1.5f, 1.5f);
							string iText = string.Format(GameString.GetString("HINT_LURE"), GameString.GetString("FISHBAITFACTORY"));
							m_HintText.SetText(iText);
							SetHintSprite(m_HintSprite, "Item0930");
							m_TargetItemSprite.SetSprite(iLureId);
						}
					}
					// ↓ 作物
					else if(iItemList.Param [(int)m_TargetItem].ShopType == ShopType.PLANTINGS)
					{
						// 作物
						iCount = m_UIAtlas.GetIndexByName("COMMON_FIELD");
						m_HintSprite.gameObject.SetActive(false);
					}
					// ↓ 花
					else if(iItemList.Param [(int)m_TargetItem].ShopType == ShopType.FLOWER)
					{
						// 花
						iCount = m_UIAtlas.GetIndexByName("COMMON_FIELD");
						m_HintSprite.gameObject.SetActive(false);
					}
					// ↓ 工場
					else if(iItemList.Param [(int)m_TargetItem].FacilityId > -1)
					{
						// 工場で畑にスプライトが対応していない
						int iFacilityId = iItemList.Param [(int)m_TargetItem].FacilityId;
						GetFacilityInfoInFacilityId iFacility = new GetFacilityInfoInFacilityId(iFacilityId);
						ItemList iItem = iFacility.GetItemList();
						m_HintSprite.gameObject.SetActive(false);
					}
					break;
				}
				// 必要なおさかなルビー
				iCount = data ["NeedCount"] - PlayerController.GetItemCount(m_TargetItem);
				// Charges for the missing amount: NeedCount minus the amount owned, times the unit
				// price of the raw ItemId. For example, NeedCount 10, 7 owned and a price of 3
				// give 9. If the player already has enough, the result is zero or negative and the
				// ruby button stays hidden.
				m_RubyCount = iCount * GameController.GetRubyPrice((ItemList)data ["ItemId"]);
				m_RubyCountFont.SetText(m_RubyCount.ToString());
				m_UseRubyButton.SetActive(m_RubyCount > 0);
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		case CautionType.EMPTY_ANIMAL_HOUSE :
			if(data != null)
			{
				// 動物小屋の数不足
				ItemList iItem_0 = iItemList.Param [data ["HouseId"]].ObjectName;
				ItemList iItem_1 = iItemList.Param [data ["AnimalId"]].ObjectName;
				// HouseId and AnimalId are both item-table indexes. The house is the target icon
				// without a badge, and the animal goes into the hint sprite through SetItemSprite
				// rather than SetHintSprite.
				SetTargetItem(true, iItem_0, -1);
				SetFormatText(m_CautionText, GameString.GetString("CAUTION1"), new string[] { iItem_0.ToString() });
				SetFormatText(m_HintText, GameString.GetString("HINT10"), new string[] { iItem_1.ToString(), iItem_0.ToString() });
				m_HintSprite.scale = m_DefaultHintSpriteSize;
				SpriteUtility.SetItemSprite(m_HintSprite, iItem_1);
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		case CautionType.SHORTAGE_MONEY :
			if(data != null)
			{
				// お金が足りない
				ItemList iItem = iItemList.Param [34].ObjectName;
				// The icon comes from a fixed item-table entry, with LostMoney used as the red
				// badge count and as the argument of CAUTION5.
				SetTargetItem(true, iItem, data["LostMoney"]);
				SetFormatText(m_CautionText, GameString.GetString("CAUTION5"), new string[] { data["LostMoney"].ToString() });
				m_HintText.SetTextByKeyString("HINT3");
				m_HintSprite.scale = m_DefaultHintSpriteSize;
				// The hint sprite is looked up under the type's own enum name, the same way as in
				// the FULL_FACILITY case.
				SetHintSprite(m_HintSprite, type.ToString());
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		case CautionType.SHORTAGE_RUBY :
			if(data != null)
			{
				// ルビーが足りない
				m_HintSprite.gameObject.SetActive(false);
				m_HintText.gameObject.SetActive(false);
				m_HintIcon.gameObject.SetActive(false);
				m_AddRubyButton.SetActive(true);
				// Sets the label of the AddRuby button that is shown in this case.
				m_AddRubyButton.transform.FindChild("RubyText").GetComponent<TextMeshHelper>().SetTextByKeyString("RUBYSHOP");
				ItemList iItem = iItemList.Param [33].ObjectName;
				SetTargetItem(true, iItem, data["LostRuby"]);
				SetFormatText(m_CautionText, GameString.GetString("CAUTION6"), new string[] { data["LostRuby"].ToString() });
				m_HintText.SetTextByKeyString("HINT9");
				m_HintSprite.gameObject.SetActive(false);
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		case CautionType.SHORTAGE_FACILITY_ITEM :

			// 施設アイテム不足
			if(data != null)
			{
				// Same layout as the boat-material case, except that there are four default slots,
				// and each shown icon has its renderer turned off again after being activated.
				SetTargetItem(false);
				m_FacilityMaterialItems.gameObject.SetActive(true);
			
				Vector3[] iMaterialPosition = new Vector3[]{
					new Vector3(-250f, 130f, -1f),
					new Vector3(-85f, 130f, -1f),
					new Vector3(85f, 130f, -1f),
					new Vector3(250f, 130f, -1f)
				};
				
				switch(data.Count / 2)
				{
				case 1 :
					iMaterialPosition[0] = new Vector3(0f, 130f, -1f);
					break;
				case 2 :
					iMaterialPosition[0] = new Vector3(-85f, 130f, -1f);
					iMaterialPosition[1] = new Vector3(85f, 130f, -1f);
					break;
				case 3 :
					iMaterialPosition[0] = new Vector3(-120f, 130f, -1f);
					iMaterialPosition[1] = new Vector3(0f, 130f, -1f);
					iMaterialPosition[2] = new Vector3(120f, 130f, -1f);
					break;
				}
				
				iCount = 0;
				string iText = string.Empty;

				foreach(Transform iItemTrans in m_FacilityMaterialItems)
				{
					if(data.ContainsKey(iItemTrans.name))
					{
						ItemList iItem = iItemList.Param [data [iItemTrans.name]].ObjectName;
						iItemTrans.GetComponent<ItemIconSprite>().SetSprite(iItem);
						iItemTrans.localPosition = iMaterialPosition[iCount];
						iItemTrans.gameObject.SetActive(true);
						// Keeps the renderer off, as StartOpen left it, while the icon object
						// itself is active.
						iItemTrans.GetComponent<Renderer>().enabled = false;

						iText += GetShortageItemHintText(iItem, true) + "\n";
						iCount++;
						
						if(data.ContainsKey("ShortageCount"+iItemTrans.name))
						{
							TextMeshHelper iCounter = iItemTrans.FindChild("CounterBorder/CounterText").GetComponent<TextMeshHelper>();
							iCounter.SetText(data["ShortageCount" + iItemTrans.name].ToString());
						}
					}
					else
					{
						iItemTrans.gameObject.SetActive(false);
					}
				}

				if(iCount == 4)
				{
					m_HintText.GetComponent<TextMesh>().lineSpacing = 0.6f;
					m_HintText.transform.localPosition = new Vector3(-280f, 5f, -0.1f);
				}
				else
				{
					m_HintText.GetComponent<TextMesh>().lineSpacing = 0.8f;
				}

				iText = iText.Remove(iText.LastIndexOf("\n"));

				m_CautionText.SetTextByKeyString("CAUTION7");
				m_HintText.SetText(iText);

				m_HintSprite.gameObject.SetActive(false);

				// 必要なおさかなルビー
				m_RubyCount = 0;

				// The price comes from the processing-facility UI's current target item and checks
				// all four material slots. A FLOWER-type target uses LoadLotFloristGoods, as in
				// the boat case.
				ItemList iUsingFacilityId = ProcessingFacilityUI2.sInstance.m_TargetItem;
				if(iItemList.Param [(int)iUsingFacilityId].AnyThingShopType == ShopType.NONE)
				{
					ItemList iItemId = iItemList.Param [(int)iUsingFacilityId].Material_0;
					int iItemCount = 0;
					for(int i = 0; i < 4; i++)
					{
						iItemId = i == 0 ? iItemList.Param [(int)iUsingFacilityId].Material_0 : (
							i == 1 ? iItemList.Param [(int)iUsingFacilityId].Material_1 : (
							i == 2 ? iItemList.Param [(int)iUsingFacilityId].Material_2 : iItemList.Param [(int)iUsingFacilityId].Material_3 ) );
						iItemCount = i == 0 ? iItemList.Param [(int)iUsingFacilityId].MaterialCount_0 : (
							i == 1 ? iItemList.Param [(int)iUsingFacilityId].MaterialCount_1 : (
							i == 2 ? iItemList.Param [(int)iUsingFacilityId].MaterialCount_2 : iItemList.Param [(int)iUsingFacilityId].MaterialCount_3 ) );
						if(iItemId != ItemList.NONE && PlayerController.GetItemCount(iItemId) < iItemCount)
						{
							m_RubyCount += GameController.GetRubyPrice(iItemId) * (iItemCount - PlayerController.GetItemCount(iItemId));
						}
					}
				}
				else if(iItemList.Param [(int)iUsingFacilityId].AnyThingShopType == ShopType.FLOWER)
				{
					var flowerList = FlowerBedSettingsUtil.I.LoadLotFloristGoods(iUsingFacilityId);

					foreach(var item in flowerList)
					{
						var key   = item.Key;
						var value = item.Value;

						if(key != ItemList.NONE && PlayerController.GetItemCount(key) < value)
						{
							m_RubyCount += GameController.GetRubyPrice(key) * (value - PlayerController.GetItemCount(key));
						}
					}
				}
				m_RubyCountFont.SetText(m_RubyCount.ToString());

				// The use-ruby button appears only if some material is still missing.
				m_UseRubyButton.SetActive(m_RubyCount > 0);
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		case CautionType.FULL_FACILITY :
			if(data != null)
			{
				// 施設の在庫数限界値
				int iFacilityId = data["FacilityId"];
				GetFacilityInfoInFacilityId iFacility = new GetFacilityInfoInFacilityId(iFacilityId);
				ItemList iItemId = iFacility.GetItemList();
				SetTargetItem(true, iItemId, -1);
				SetFormatText(m_CautionText, GameString.GetString("CAUTION3"), new string[] { iItemId.ToString() });
				
				if(data["isFullExtend"] == 0)
				{
					m_HintText.SetTextByKeyString("HINT6");
					m_HintSprite.scale = m_DefaultHintSpriteSize;
					SetHintSprite(m_HintSprite, type.ToString());
				}
				else
				{
					m_HintText.SetTextByKeyString("HINT16");
					m_HintSprite.gameObject.SetActive(false);
				}
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		case CautionType.SHORTAGE_TOOL :
			if(data != null)
			{
				// m_TargetItem is what the RubyButton branch checks to choose the axe or pickaxe
				// dialog. The price is for one unit, and the hint reuses the sprite named
				// SHORTAGE_MONEY.
				m_TargetItem = iItemList.Param [data ["ItemId"]].ObjectName;
				SetTargetItem(true, m_TargetItem);
				SetFormatText(m_CautionText, GameString.GetString("CAUTION0"), new string[] { m_TargetItem.ToString() });
				SetFormatText(m_HintText, GameString.GetString("HINT11"), new string[] { m_TargetItem.ToString() });
				m_HintSprite.scale = m_DefaultHintSpriteSize;
				SetHintSprite(m_HintSprite, "SHORTAGE_MONEY");

				m_RubyCount = GameController.GetRubyPrice((ItemList)data["ItemId"]);
				m_RubyCountFont.SetText(m_RubyCount.ToString());

				m_UseRubyButton.SetActive(true);
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		case CautionType.EMPTY_BAIT :
			if(data != null)
			{
				// 釣り餌がない
				ItemList iItemId = iItemList.Param [data ["ItemId"]].ObjectName;
				SetTargetItem(true, iItemId);
				SetFormatText(m_CautionText, GameString.GetString("CAUTION10"), new string[] { iItemId.ToString() });
				m_HintText.SetTextByKeyString("HINT18");
				// The bait hint sprite is drawn at 1.5 scale and switched on explicitly.
				m_HintSprite.scale = new Vector2(1.5f, 1.5f);
				SetHintSprite(m_HintSprite, "Item0930");
				m_HintSprite.gameObject.SetActive(true);
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		case CautionType.BROKEN_ROD :
			if(data != null)
			{
				// 釣り竿が壊れた
				ItemList iItemId = iItemList.Param [data ["ItemId"]].ObjectName;
				// A broken rod shows the rod's break image by key through SetTargetItemByName,
				// with no badge.
				SetTargetItemByName(true, FishingController.GetRodParam(iItemId).BreakImageKey, -1);
				SetFormatText(m_CautionText, GameString.GetString("CAUTION11"), new string[] { iItemId.ToString() });
				m_HintText.SetTextByKeyString("HINT19");
				// The poleBox sprite is applied only if SearchAtlas finds it. Otherwise the hint
				// sprite stays as it was at the top of the method: active, with whatever sprite it
				// last held.
				SpriteUtility.SpriteInfo iSpriteData = SpriteUtility.SearchAtlas("poleBox");
				if(iSpriteData != null)
				{
					m_HintSprite.scale = new Vector2(1.0f, 1.0f);
					SetHintSprite(m_HintSprite, "poleBox");
					m_HintSprite.gameObject.SetActive(true);
				}
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		case CautionType.EXIST_REPAIR_ROD :
			if(data != null)
			{
				// すでに釣り竿を修理中
				ItemList iItemId = iItemList.Param [data ["ItemId"]].ObjectName;
				// Both ItemId and RepairingItemId must be present. The repairing rod is named in
				// the hint, while the target icon shows the broken rod.
				ItemList IRepairItemId = iItemList.Param [data ["RepairingItemId"]].ObjectName;
				SetTargetItemByName(true, FishingController.GetRodParam(iItemId).BreakImageKey, -1);
				SetFormatText(m_CautionText, GameString.GetString("CAUTION12"), new string[] { iItemId.ToString() });
				SetFormatText(m_HintText, GameString.GetString("HINT20"), new string[] { IRepairItemId.ToString() });
				m_HintSprite.scale = m_DefaultHintSpriteSize;
				m_HintSprite.gameObject.SetActive(false);
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		case CautionType.HINT_BUYABLE_ROD :
			if(data != null)
			{
				// 釣り竿購入のヒント
				ItemList iItemId = iItemList.Param [data ["ItemId"]].ObjectName;
				// ItemId is read and must exist in data, but only FishId affects what is
				// displayed.
				ItemList iFishId = iItemList.Param [data ["FishId"]].ObjectName;
				SetTargetItem(true, iFishId, -1);
				// The fish is tinted black at 180 scale. The next SetTargetItem call resets the
				// colour to white.
				m_TargetItemSprite.SetColor(Color.black);
				m_TargetItemSprite.SetScale(new Vector2(180f, 180f));
				SetFormatText(m_CautionText, GameString.GetString("HINT_ROD_TITLE"), new string[] { iFishId.ToString() });
				m_HintText.SetTextByKeyString("HINT_ROD2_COMMENT");
				m_HintSprite.scale = m_DefaultHintSpriteSize;
				SetHintSprite(m_HintSprite, "COMMON_SHOP");
				m_HintSprite.gameObject.SetActive(true);
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		case CautionType.HINT_EQUIPABLE_ROD :
			if(data != null)
			{
				// 釣り竿装備のヒント
				ItemList iItemId = iItemList.Param [data ["ItemId"]].ObjectName;
				ItemList iFishId = iItemList.Param [data ["FishId"]].ObjectName;
				SetTargetItem(true, iFishId, -1);
				m_TargetItemSprite.SetColor(Color.black);
				m_TargetItemSprite.SetScale(new Vector2(180f, 180f));
				SetFormatText(m_CautionText, GameString.GetString("HINT_ROD_TITLE"), new string[] { iFishId.ToString() });
				m_HintText.SetTextByKeyString("HINT_ROD1_COMMENT");
				// As in the broken-rod case, the poleBox hint is applied only when SearchAtlas
				// finds it.
				SpriteUtility.SpriteInfo iSpriteData = SpriteUtility.SearchAtlas("poleBox");
				if(iSpriteData != null)
				{
					m_HintSprite.scale = new Vector2(1.0f, 1.0f);
					SetHintSprite(m_HintSprite, "poleBox");
					m_HintSprite.gameObject.SetActive(true);
				}
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		case CautionType.HINT_LOSE_FISHING :
			if(data != null)
			{
				// 釣りの失敗のヒント
				ItemList iItemId = iItemList.Param [data ["ItemId"]].ObjectName;
				ItemList iFishId = iItemList.Param [data ["FishId"]].ObjectName;
				SetTargetItem(true, iFishId, -1);
				m_TargetItemSprite.SetColor(Color.black);
				m_TargetItemSprite.SetScale(new Vector2(180f, 180f));
				SetFormatText(m_CautionText, GameString.GetString("HINT_ROD_TITLE"), new string[] { iFishId.ToString() });
				m_HintText.SetTextByKeyString("HINT_ROD3_COMMENT");
				// This hint is text only, so the hint sprite is hidden.
				m_HintSprite.gameObject.SetActive(false);
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		case CautionType.SHORTAGE_EVENT_CURRENCY :
			if(data != null)
			{
				// The icon comes from a fixed item-table entry, with LostMoney as the badge count
				// and as the caution argument.
				ItemList iItem = iItemList.Param [1619].ObjectName;
				SetTargetItem(true, iItem, data["LostMoney"]);
				SetFormatText(m_CautionText, GameString.GetString("CAUTION17"), new string[] { data["LostMoney"].ToString() });
				SetFormatText(m_HintText, GameString.GetString("HINT23"), new string[] { iItem.ToString() });
				m_HintSprite.gameObject.SetActive(false);
			}
			else
			{
				Debug.LogError("[CautionType." + type + "] Dialog Data is not found!!");
			}
			break;
		}
	}

	/// <summary>
	/// オーダーアイテムの中央インナーUIの表示アイテム設定
	/// </summary>
	/// <param name="dialog">オーダーの文章とアイコンをセットするレイアウト</param>
	/// <param name="item">Item.</param>
	private void SetOrderItemInnerDialog(Transform dialog, int itemId)
	{
		// Fills one inner layout for an order item, but only when the layout's name matches the
		// item's group: ANIMAL for egg, honey, milk and pork, and TREE for the fruit. Other items
		// go to CROPS or FLOWERS by their table ShopType, or to FOOD when they have a facility id.
		// The matching layout is activated, its source sprite and name label are set, and the
		// caution text is rebuilt with highlighted names through SetCautionText. A layout whose
		// name does not match is left unchanged.
		ItemListParam iItemList = GameController.sInstance.m_ItemList;
		ItemList iItem = iItemList.Param [itemId].ObjectName;
		switch(iItem)
		{
		case ItemList.EGG :
		case ItemList.HONEY :
		case ItemList.MILK :
		case ItemList.PORK :
			if(dialog.name == "ANIMAL")
			{
				dialog.gameObject.SetActive(true);
				foreach(Transform iTrans in dialog)
				{
					exSprite iSprite = iTrans.GetComponent<exSprite>();
					if(iSprite != null && iTrans.name == "Animal")
					{
						string iObjectName = string.Empty;
						// Each product is shown through its source animal: EGG to CHICKEN, MILK to
						// COW, HONEY to BEE, PORK to PIG. The source's sprite and name go on the
						// child named Animal.
						if(iItem == ItemList.EGG)
						{
							iObjectName = ItemList.CHICKEN.ToString();
							SpriteUtility.SetItemSprite(iSprite, ItemList.CHICKEN);
							iTrans.FindChild("ItemName").GetComponent<TextMeshHelper>().SetTextByKeyString(ItemList.CHICKEN.ToString(), false);
						}
						else if(iItem == ItemList.MILK)
						{
							iObjectName = ItemList.COW.ToString();
							SpriteUtility.SetItemSprite(iSprite, ItemList.COW);
							iTrans.FindChild("ItemName").GetComponent<TextMeshHelper>().SetTextByKeyString(ItemList.COW.ToString(), false);
						}
						else if(iItem == ItemList.HONEY)
						{
							iObjectName = ItemList.BEE.ToString();
							SpriteUtility.SetItemSprite(iSprite, ItemList.BEE);
							iTrans.FindChild("ItemName").GetComponent<TextMeshHelper>().SetTextByKeyString(ItemList.BEE.ToString(), false);
						}
						else if(iItem == ItemList.PORK)
						{
							iObjectName = ItemList.PIG.ToString();
							SpriteUtility.SetItemSprite(iSprite, ItemList.PIG);
							iTrans.FindChild("ItemName").GetComponent<TextMeshHelper>().SetTextByKeyString(ItemList.PIG.ToString(), false);
						}

						// Builds the text as red item name, CAUTION11_1, red source name, then
						// CAUTION11_2, using TextMesh rich-text colour tags.
						SetCautionText("<color='#fa4c65'>" + GameString.GetString(iItem.ToString()) + "</color>" + GameString.GetString("CAUTION11_1") + "<color='#fa4c65'>" + GameString.GetString(iObjectName) + "</color>" + GameString.GetString("CAUTION11_2"));
					}
				}
			}
			break;
		case ItemList.BANANA :
		case ItemList.APPLE :
		case ItemList.CACAO :
		case ItemList.COCONUT :
		case ItemList.PEAR :
			if(dialog.name == "TREE")
			{
				dialog.gameObject.SetActive(true);
				foreach(Transform iTrans in dialog)
				{
					exSprite iSprite = iTrans.GetComponent<exSprite>();
					if(iSprite != null && iTrans.name == "Tree")
					{
						string iObjectName = string.Empty;
						// Each fruit is shown through its tree, with the tree's sprite and name
						// set on the child named Tree.
						if(iItem == ItemList.BANANA)
						{
							iObjectName = ItemList.BANANATREE.ToString();
							SpriteUtility.SetItemSprite(iSprite, ItemList.BANANATREE);
							iTrans.FindChild("ItemName").GetComponent<TextMeshHelper>().SetTextByKeyString(ItemList.BANANATREE.ToString(), false);
						}
						else if(iItem == ItemList.APPLE)
						{
							iObjectName = ItemList.APPLETREE.ToString();
							SpriteUtility.SetItemSprite(iSprite, ItemList.APPLETREE);
							iTrans.FindChild("ItemName").GetComponent<TextMeshHelper>().SetTextByKeyString(ItemList.APPLETREE.ToString(), false);
						}
						else if(iItem == ItemList.CACAO)
						{
							iObjectName = ItemList.CACAOTREE.ToString();
							SpriteUtility.SetItemSprite(iSprite, ItemList.CACAOTREE);
							iTrans.FindChild("ItemName").GetComponent<TextMeshHelper>().SetTextByKeyString(ItemList.CACAOTREE.ToString(), false);
						}
						else if(iItem == ItemList.COCONUT)
						{
							iObjectName = ItemList.COCONUTTREE.ToString();
							SpriteUtility.SetItemSprite(iSprite, ItemList.COCONUTTREE);
							iTrans.FindChild("ItemName").GetComponent<TextMeshHelper>().SetTextByKeyString(ItemList.COCONUTTREE.ToString(), false);
						}
						else if(iItem == ItemList.PEAR)
						{
							iObjectName = ItemList.PEARTREE.ToString();
							SpriteUtility.SetItemSprite(iSprite, ItemList.PEARTREE);
							iTrans.FindChild("ItemName").GetComponent<TextMeshHelper>().SetTextByKeyString(ItemList.PEARTREE.ToString(), false);
						}

						SetCautionText("<color='#fa4c65'>" + GameString.GetString(iItem.ToString()) + "</color>" + GameString.GetString("CAUTION11_1") + "<color='#fa4c65'>" + GameString.GetString(iObjectName) + "</color>" + GameString.GetString("CAUTION11_2"));
					}
				}
			}
			break;
		default :
			if(iItemList.Param [itemId].ShopType == ShopType.PLANTINGS)
			{
				if(dialog.name == "CROPS")
				{
					dialog.gameObject.SetActive(true);
					foreach(Transform iTrans in dialog)
					{
						if(iTrans.name == "TargetItem")
						{
							exSprite iSprite = iTrans.GetComponent<exSprite>();
							// The sprite casts the table index straight to ItemList, while the
							// name label uses the table entry's ObjectName.
							SpriteUtility.SetItemSprite(iSprite, (ItemList)itemId);
							iTrans.FindChild("ItemName").GetComponent<TextMeshHelper>().SetTextByKeyString(iItem.ToString(), false);
						}
					}
					SetCautionText("<color='#fa4c65'>" + GameString.GetString(iItem.ToString()) + "</color>" + GameString.GetString("CAUTION10"));
				}
			}
			else if(iItemList.Param [itemId].ShopType == ShopType.FLOWER)
			{
				if(dialog.name == "FLOWERS")
				{
					dialog.gameObject.SetActive(true);
					foreach(Transform iTrans in dialog)
					{
						if(iTrans.name == "TargetItem")
						{
							exSprite iSprite = iTrans.GetComponent<exSprite>();
							SpriteUtility.SetItemSprite(iSprite, (ItemList)itemId);
							iTrans.FindChild("ItemName").GetComponent<TextMeshHelper>().SetTextByKeyString(iItem.ToString(), false);
						}
					}
					SetCautionText("<color='#fa4c65'>" + GameString.GetString(iItem.ToString()) + "</color>" + GameString.GetString("CAUTION14"));
				}
			}
			else if(iItemList.Param [itemId].FacilityId > -1)
			{
				int iFacilityId = iItemList.Param [itemId].FacilityId;
				if(dialog.name == "FOOD")
				{
					dialog.gameObject.SetActive(true);
					foreach(Transform iTrans in dialog)
					{
						exSprite iSprite = iTrans.GetComponent<exSprite>();
						// A FOOD layout shows the facility that produces the item. The facility
						// item's enum value is used as the sprite index within the sprite's own
						// atlas, and the facility name fills both the label and the caution text,
						// which ends with CAUTION11_3.
						if(iTrans.name == "Facility")
						{
							GetFacilityInfoInFacilityId iFacility = new GetFacilityInfoInFacilityId(iFacilityId);
							ItemList iTargetItem = iFacility.GetItemList();
							int iTargetItemInt = (int)iTargetItem;
							iSprite.SetSprite(iSprite.atlas, iTargetItemInt);
							string iObjectName = iFacility.GetName();
							iTrans.FindChild("ItemName").GetComponent<TextMeshHelper>().SetTextByKeyString(iObjectName, false);
							
							SetCautionText("<color='#fa4c65'>" + GameString.GetString(iItem.ToString()) + "</color>" + GameString.GetString("CAUTION11_1") + "<color='#fa4c65'>" + GameString.GetString(iObjectName) + "</color>" + GameString.GetString("CAUTION11_3"));
						}
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// 説明文のセット
	/// </summary>
	/// <param name="text">Text.</param>
	private void SetCautionText(string text)
	{
		// Sets the text first, then positions it by the resulting line count. One line sits at y
		// -150; zero, two or three lines sit at -140; four or more lines keep the current
		// position.
		m_CautionText.SetText(text);
		switch(m_CautionText.GetTextLineCount())
		{
		case 0 :
			m_CautionText.transform.localPosition = new Vector3(0f, -140f, -1f);
			break;
		case 1 :
			m_CautionText.transform.localPosition = new Vector3(0f, -150f, -1f);
			break;
		case 2 :
			m_CautionText.transform.localPosition = new Vector3(0f, -140f, -1f);
			break;
		case 3 :
			m_CautionText.transform.localPosition = new Vector3(0f, -140f, -1f);
			break;
		}
	}

	/// <summary>
	/// ヒントのセット
	/// </summary>
	/// <param name="text">テキスト</param>
	private void SetHintText(string text)
	{
		m_HintText.SetText(text);
	}

	/// <summary>
	/// 足りないアイテムに応じたヒントテキストを取得
	/// (オーダーも含む)
	/// </summary>
	/// <returns>The shortage item hint text.</returns>
	private string GetShortageItemHintText(ItemList targetItem, bool isFacilityHintText = false)
	{
		// Returns a localized hint on how to get targetItem. Animal products and fruit are mapped
		// to their source. With isFacilityHintText set, the HINT14 wording is used; otherwise
		// HINT15 is used when the source is on the field and HINT2 when it is not. Other items are
		// matched on their item-table entry. Returns null when nothing matches.
		ItemListParam iItemList = GameController.sInstance.m_ItemList;
		switch(targetItem)
		{
		case ItemList.EGG :
			if(isFacilityHintText)
			{
				return string.Format(GameString.GetString("HINT14"), GameString.GetStringInSentence(targetItem.ToString()), GameString.GetStringInSentence(ItemList.CHICKEN.ToString()));
			}
			else
			{
				// Animal products count the source animal on the field.
				if(GameController.GetFieldItemCount(ItemList.CHICKEN) > 0)
				{
					return string.Format(GameString.GetString("HINT15"), GameString.GetStringInSentence(ItemList.CHICKEN.ToString()), GameString.GetStringInSentence(targetItem.ToString()));
				}
				else
				{
					return string.Format(GameString.GetString("HINT2"), GameString.GetStringInSentence(ItemList.CHICKEN.ToString()));
				}
			}
		case ItemList.MILK :
			if(isFacilityHintText)
			{
				return string.Format(GameString.GetString("HINT14"), GameString.GetStringInSentence(targetItem.ToString()), GameString.GetStringInSentence(ItemList.COW.ToString()));
			}
			else
			{
				if(GameController.GetFieldItemCount(ItemList.COW) > 0)
				{
					return string.Format(GameString.GetString("HINT15"), GameString.GetStringInSentence(ItemList.COW.ToString()), GameString.GetStringInSentence(targetItem.ToString()));
				}
				else
				{
					return string.Format(GameString.GetString("HINT2"), GameString.GetStringInSentence(ItemList.COW.ToString()));
				}
			}
		case ItemList.HONEY :
			if(isFacilityHintText)
			{
				return string.Format(GameString.GetString("HINT14"), GameString.GetStringInSentence(targetItem.ToString()), GameString.GetStringInSentence(ItemList.BEE.ToString()));
			}
			else
			{
				if(GameController.GetFieldItemCount(ItemList.BEE) > 0)
				{
					return string.Format(GameString.GetString("HINT15"), GameString.GetStringInSentence(ItemList.BEE.ToString()), GameString.GetStringInSentence(targetItem.ToString()));
				}
				else
				{
					return string.Format(GameString.GetString("HINT2"), GameString.GetStringInSentence(ItemList.BEE.ToString()));
				}
			}
		case ItemList.PORK :
			if(isFacilityHintText)
			{
				return string.Format(GameString.GetString("HINT14"), GameString.GetStringInSentence(targetItem.ToString()), GameString.GetStringInSentence(ItemList.PIG.ToString()));
			}
			else
			{
				if(GameController.GetFieldItemCount(ItemList.PIG) > 0)
				{
					return string.Format(GameString.GetString("HINT15"), GameString.GetStringInSentence(ItemList.PIG.ToString()), GameString.GetStringInSentence(targetItem.ToString()));
				}
				else
				{
					return string.Format(GameString.GetString("HINT2"), GameString.GetStringInSentence(ItemList.PIG.ToString()));
				}
			}
		case ItemList.BANANA :
			if(isFacilityHintText)
			{
				return string.Format(GameString.GetString("HINT14"), GameString.GetStringInSentence(targetItem.ToString()), GameString.GetStringInSentence(ItemList.BANANATREE.ToString()));
			}
			else
			{
				// The fruit cases count targetItem itself on the field, not the tree, whereas the
				// animal cases count the animal.
				if(GameController.GetFieldItemCount(targetItem) > 0)
				{
					return string.Format(GameString.GetString("HINT15"), GameString.GetStringInSentence(ItemList.BANANATREE.ToString()), GameString.GetStringInSentence(targetItem.ToString()));
				}
				else
				{
					return string.Format(GameString.GetString("HINT2"), GameString.GetStringInSentence(ItemList.BANANATREE.ToString()));
				}
			}
		case ItemList.APPLE :
			if(isFacilityHintText)
			{
				return string.Format(GameString.GetString("HINT14"), GameString.GetStringInSentence(targetItem.ToString()), GameString.GetStringInSentence(ItemList.APPLETREE.ToString()));
			}
			else
			{
				if(GameController.GetFieldItemCount(targetItem) > 0)
				{
					return string.Format(GameString.GetString("HINT15"), GameString.GetStringInSentence(ItemList.APPLETREE.ToString()), GameString.GetStringInSentence(targetItem.ToString()));
				}
				else
				{
					return string.Format(GameString.GetString("HINT2"), GameString.GetStringInSentence(ItemList.APPLETREE.ToString()));
				}
			}
		case ItemList.CACAO :
			if(isFacilityHintText)
			{
				return string.Format(GameString.GetString("HINT14"), GameString.GetStringInSentence(targetItem.ToString()), GameString.GetStringInSentence(ItemList.CACAOTREE.ToString()));
			}
			else
			{
				if(GameController.GetFieldItemCount(targetItem) > 0)
				{
					return string.Format(GameString.GetString("HINT15"), GameString.GetStringInSentence(ItemList.CACAOTREE.ToString()), GameString.GetStringInSentence(targetItem.ToString()));
				}
				else
				{
					return string.Format(GameString.GetString("HINT2"), GameString.GetStringInSentence(ItemList.CACAOTREE.ToString()));
				}
			}
		case ItemList.COCONUT :
			if(isFacilityHintText)
			{
				return string.Format(GameString.GetString("HINT14"), GameString.GetStringInSentence(targetItem.ToString()), GameString.GetStringInSentence(ItemList.COCONUTTREE.ToString()));
			}
			else
			{
				if(GameController.GetFieldItemCount(targetItem) > 0)
				{
					return string.Format(GameString.GetString("HINT15"), GameString.GetStringInSentence(ItemList.COCONUTTREE.ToString()), GameString.GetStringInSentence(targetItem.ToString()));
				}
				else
				{
					return string.Format(GameString.GetString("HINT2"), GameString.GetStringInSentence(ItemList.COCONUTTREE.ToString()));
				}
			}
		case ItemList.PEAR :
			if(isFacilityHintText)
			{
				return string.Format(GameString.GetString("HINT14"), GameString.GetStringInSentence(targetItem.ToString()), GameString.GetStringInSentence(ItemList.PEARTREE.ToString()));
			}
			else
			{
				if(GameController.GetFieldItemCount(targetItem) > 0)
				{
					return string.Format(GameString.GetString("HINT15"), GameString.GetStringInSentence(ItemList.PEARTREE.ToString()), GameString.GetStringInSentence(targetItem.ToString()));
				}
				else
				{
					return string.Format(GameString.GetString("HINT2"), GameString.GetStringInSentence(ItemList.PEARTREE.ToString()));
				}
			}
		default :
			// The order of the checks matters. A PLANTINGS, FLOWER, MATERIAL or MINERAL shop type
			// takes priority over a facility id. FISH is reached only for items whose FacilityId
			// is -1 or less.
			if(iItemList.Param [(int)targetItem].ShopType == ShopType.PLANTINGS)
			{
				if(isFacilityHintText)
				{
					return string.Format(GameString.GetString("HINT13"), GameString.GetStringInSentence(targetItem.ToString()));
				}
				else
				{
					return string.Format(GameString.GetString("HINT0"), GameString.GetStringInSentence(targetItem.ToString()));
				}
			}
			else if(iItemList.Param [(int)targetItem].ShopType == ShopType.FLOWER)
			{
				// 花ひらの素材
				FlowerBedSettingsBase.FlowerMaterial iFloralNeeds = FlowerBedSettingsBase.FLOWER_MATERIAL[targetItem];
				// Names the flower variety and seed listed in the FLOWER_MATERIAL entry for
				// targetItem.
				return string.Format(GameString.GetString("HINT_FLOWER2"), GameString.GetStringInSentence(iFloralNeeds.Variety.ToString()), GameString.GetStringInSentence(iFloralNeeds.Seed.ToString()));
			}
			else if(iItemList.Param [(int)targetItem].ShopType == ShopType.MATERIAL)
			{
				// 素材を掘り起こすためのスコップ
				return string.Format(GameString.GetString("HINT_SCOOP"), GameString.GetStringInSentence(targetItem.ToString()));
			}
			else if(iItemList.Param [(int)targetItem].ShopType == ShopType.MINERAL)
			{
				// 鉱石を掘り起こすためのつるはし
				return string.Format(GameString.GetString("HINT_MINERAL"), GameString.GetStringInSentence(targetItem.ToString()));
			}
			else if(iItemList.Param [(int)targetItem].FacilityId > -1)
			{
				int iFacilityId = iItemList.Param [(int)targetItem].FacilityId;
				GetFacilityInfoInFacilityId iFacility = new GetFacilityInfoInFacilityId(iFacilityId);
				ItemList iItem = iFacility.GetItemList();
				return string.Format(GameString.GetString("HINT7"), GameString.GetStringInSentence(targetItem.ToString()), GameString.GetStringInSentence(iItem.ToString()));
			}
			else if(iItemList.Param [(int)targetItem].ShopType == ShopType.FISH)
			{
				// 釣った魚をオーダーに使う
				m_HintSprite.gameObject.SetActive(false);
				// Apart from returning text, the FISH branch hides m_HintSprite. When IsSeaFish
				// returns 1, the sea wording with the sea kind is used, through GetString rather
				// than GetStringInSentence. Any other value names the bait instead.
				ItemList iLureId = OrderUserItem.GetBait(targetItem);
				bool iIsSea = false;
				if(FisheryController.sInstance.IsSeaFish(targetItem) == 1)
				{
					iIsSea = true;
				}
				if(!iIsSea)
					return string.Format(GameString.GetString("HINT_FISH2"), GameString.GetStringInSentence(targetItem.ToString()), GameString.GetStringInSentence(iLureId.ToString()));
				else
				{
					ItemList iSeaKind = FisheryController.sInstance.GetSeaKind(targetItem);
					return string.Format(GameString.GetString("HINT_FISH"), GameString.GetString(targetItem.ToString()), GameString.GetString(iSeaKind.ToString()));
				}
			}
			break;
		}
		// Reached for an animal or fruit only through a return above, so null here means the item
		// matched no table category.
		return null;
	}

	/// <summary>
	/// 対象のアイテムコンポーネント取得
	/// </summary>
	/// <returns>The setting.</returns>
	/// <param name="visibility">表示状態</param>
	/// <param name="item">アイテムインデックス</param>
	/// <param name="count">描画するアイテム個数</param>
	private void SetTargetItem(bool visibility, ItemList item = ItemList.NONE, int count = 0)
	{
		// A false visibility hides only the icon object. Otherwise a negative count hides the
		// badge border, and a count of zero or more shows the count text's parent with the number
		// in red. The border widens by 15 per digit: a count of 250 gives 90 + 3 × 15 = 135. The
		// default count 0 therefore shows a badge reading 0. The icon is reset to white, which
		// undoes the black tint used by the rod hints.
		if(!visibility)
		{
			m_TargetItemSprite.gameObject.SetActive(false);
		}
		else
		{
			// テキストは恒常的にあるものなので消さない
			if(count < 0)
			{
				m_TargetItemCounterBorder.gameObject.SetActive(false);
			}
			else
			{
				m_TargetItemCount.Color = Color.red;
				m_TargetItemCount.SetText(count.ToString());
				m_TargetItemCount.transform.parent.gameObject.SetActive(true);
				m_TargetItemCounterBorder.width = 90 + (count.ToString().Length * 15);
			}
			
			m_TargetItemSprite.SetColor(Color.white);
			m_TargetItemSprite.SetSprite(item);
			m_TargetItemSprite.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// アイテムの名前を指定して対象のアイテムコンポーネント取得
	/// </summary>
	/// <returns>The setting.</returns>
	/// <param name="visibility">表示状態</param>
	/// <param name="item">アイテムの名前</param>
	/// <param name="count">描画するアイテム個数</param>
	private void SetTargetItemByName(bool visibility, string key, int count = 0)
	{
		// Works like SetTargetItem, except that the icon image is set by a key string instead of
		// an item, which lets the broken-rod cases use a rod's break image.
		if(!visibility)
		{
			m_TargetItemSprite.gameObject.SetActive(false);
		}
		else
		{
			// テキストは恒常的にあるものなので消さない
			if(count < 0)
			{
				m_TargetItemCounterBorder.gameObject.SetActive(false);
			}
			else
			{
				m_TargetItemCount.Color = Color.red;
				m_TargetItemCount.SetText(count.ToString());
				m_TargetItemCount.transform.parent.gameObject.SetActive(true);
				m_TargetItemCounterBorder.width = 90 + (count.ToString().Length * 15);
			}
			
			m_TargetItemSprite.SetColor(Color.white);
			m_TargetItemSprite.SetImage(key);
			m_TargetItemSprite.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 日本語対応のテキストをセット
	/// </summary>
	/// <param name="font"></param>
	/// <param name="text"></param>
	/// <param name="items"></param>
	private void SetFormatText(TextMeshHelper font, string text, string[] items)
	{
		// Each argument is replaced in place in the caller's array by its GetStringInSentence
		// result when that result is not null. A null lookup keeps the original string, such as an
		// enum name or a count.
		for(int i = 0; i < items.Length; i++)
		{
			string iItem = GameString.GetStringInSentence(items[i]);
			if(iItem != null)
			{
				items[i] = iItem;
			}
		}
		// The string[] binds to string.Format's params object[] through array covariance, so each
		// element fills {0}, {1} and so on in order. A template with more placeholders than items
		// throws FormatException.
		font.SetText(string.Format(text, items));
	}
}
