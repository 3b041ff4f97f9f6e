using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ValraLix;

public class AccessorySpeechDialog : DialogBase
{
	[Serializable]
	public class Parts
	{
		public TextMeshHelper nameText;
		public exSprite coinSprite;
		public TextMeshHelper coinPrice;
		public exSprite rubySprite;
		public TextMeshHelper rubyPrice;
	}

	/// <summary>
	/// The price display uses m_Total, while the per-item name uses m_UIParts.
	/// </summary>
	public Parts m_Total;
	public Transform m_EditorTotalTrans;

	public Parts m_UIParts;
	public List<Transform> m_EditorPartsListTrans;

	[SerializeField]
	private CharacterAccessoryManager m_CharacterAccessory;

	[SerializeField]
	private CharacterAnimeManager m_CharacterAnime;

	// 購入エフェクト位置
	[SerializeField]
	private Vector3 m_PurchaseParticleUIPos;
	[SerializeField]
	private GameObject m_PurchaseParticleUIPrefab;

	// 特別モーション
	[SerializeField]
	private GameObject m_SpecialMotion;

	// 著作権テキスト
	[SerializeField]
	private TextMeshHelper m_CopyRightText;

	/// <summary>
	/// The list and the cursor are shared by every purchase step, and only FinishPurchase advances
	/// the cursor.
	/// </summary>
	private List<WearAccessoryInfo> m_WearAccessoriesList;
	private int m_CurrentWearAccesoryIndex;

	private Action<WearAccessoryInfo> m_OnAccept;

	private Action m_OnCancel;
	private Action m_OnFinish;

	/// <summary>
	/// Set while a ruby check is pending and cleared only by OnFailedCheckRuby or
	/// OnSuccessCheckRuby.
	/// </summary>
	private bool m_IsButtonLock;

	public override void ButtonReleased(ButtonManager iButton)
	{
		// Ignoring every button while locked stops a second purchase or a cancel from starting
		// during a pending ruby check.
		if( m_IsButtonLock ) return;
		switch( iButton.name )
		{
			// X
			case "CloseButton":
				m_OnCancel();
				UIController.CloseDialog(name);
				break;
			case "PurchaseButton":
				StartPurchase();
				break;
			case "CancelButton":
				m_OnCancel();
				UIController.CloseDialog(name);
				break;
		}
	}

	private void StartPurchase()
	{
		WearAccessoryInfo info = m_WearAccessoriesList[m_CurrentWearAccesoryIndex];
		ItemList item = info.ToItemList();

		int price = GameController.GetCoinPrice(item);
		int rubyPrice = GameController.GetRubyPrice(item);

		// A coin price of -1 marks a ruby-only item. For example, a coin price of -1 with a ruby
		// price of 30 calls PurchaseOfRuby(item, 30).
		bool purchaseRuby = (price == -1);

		// Rubin
		if( purchaseRuby )
		{
			PurchaseOfRuby(item, rubyPrice);
		}
		// Coin
		else
		{
			PurchaseOfCoin(item, price);
		}
	}

	private void PurchaseOfRuby(ItemList item, int price)
	{
		m_IsButtonLock = true;
		// Nothing is granted here; FinishPurchase runs only when OnSuccessCheckRuby is called.
		WebRequest.sInstance.CheckRuby(UseRubyType.buy_accessory.ToString(), price.ToString(), item);
	}

	public void OnFailedCheckRuby()
	{
		m_IsButtonLock = false;
	}

	public void OnSuccessCheckRuby()
	{
		m_IsButtonLock = false;
		FinishPurchase();
	}

	private void PurchaseOfCoin(ItemList itemList, int price)
	{
		// The price is passed negated, and the returned flag alone decides between completing the
		// purchase and showing the shortage caution.
		bool flg = PlayerController.AddMoney(-1 * price);

		if( flg )
		{
			PlayerController.AddDummyMoney(-1 * price, true);
			WebRequest.sInstance.sendUseMoneyActionLog(price, itemList.ToString());
			FinishPurchase();
		}
		else
		{
			// The shortfall is shown as a positive number. With 300 coins and a price of 500,
			// lostMoney is -200 and the caution shows 200.
			int lostMoney = (PlayerController.GetMoney() - price);
			Dictionary<string, int> arg_hash = new Dictionary<string, int>()
			{
				{ "LostMoney", Mathf.Abs(lostMoney) }
			};
			UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_MONEY, arg_hash);
		}
	}

	private void FinishPurchase()
	{
		// The item is granted and the accept callback runs before the cursor moves, so both see
		// the entry just bought.
		PlayerController.AddItemCount(m_WearAccessoriesList[m_CurrentWearAccesoryIndex].ToItemList(), 1);

		m_OnAccept(m_WearAccessoriesList[m_CurrentWearAccesoryIndex]);

		m_CurrentWearAccesoryIndex++;
		// With three entries, buying index 2 makes the cursor 3, so the dialog finishes instead of
		// showing another entry.
		if( m_CurrentWearAccesoryIndex < m_WearAccessoriesList.Count )
		{
			// The purchase particle plays only between entries, not after the last one.
			PurchaseParticleUI();
			SetUpNextUI(m_WearAccessoriesList[m_CurrentWearAccesoryIndex]);
		} 
		else {
			m_OnFinish();
			UIController.CloseDialog("DialogAccessoryShop");
			UIController.CloseDialog(name);			
		}
	}

	protected override void Open()	{}

	protected override void FinishOpen()	{}

	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void StartClose()	{}

	protected override void Close()	{}

	protected override void FinishClose()
	{
		gameObject.SetActive(false);
	}

	public override bool IsMoneyEnable()
	{
		return true;
	}


	public void SetUp(List<WearAccessoryInfo> wearAccessoryInfos, Action<WearAccessoryInfo> onAccept, Action onCancel, Action onFinish)
	{
		m_WearAccessoriesList = wearAccessoryInfos;
		m_CurrentWearAccesoryIndex = 0;

		m_OnAccept = onAccept;
		m_OnCancel = onCancel;
		m_OnFinish = onFinish;

		// An empty list throws here, because index 0 is read without a check.
		SetUpNextUI(wearAccessoryInfos[m_CurrentWearAccesoryIndex]);
	}

	private void SetUpNextUI(WearAccessoryInfo wearAccessoryInfo)
	{
		int totalRubyPrice = 0;
		int totalCoinPrice = 0;

		m_UIParts.nameText.SetTextByKeyString(wearAccessoryInfo.name);

		int coinPrice = GameController.GetCoinPrice(wearAccessoryInfo.ToItemList());
		int rubyPrice = GameController.GetRubyPrice(wearAccessoryInfo.ToItemList());

		bool purchaseRuby = (coinPrice == -1);

		if( purchaseRuby )
		{
			// -1 marks the unused currency so that SetUpTotalPrice can tell which price to show.
			totalCoinPrice = -1;
			totalRubyPrice = rubyPrice;
		}
		else
		{
			totalCoinPrice = coinPrice;
			totalRubyPrice = -1;
		}

		// 特別モーションの有無
		if( wearAccessoryInfo.SpecialMotion == CharaAnime.None )
		{
			m_SpecialMotion.SetActive(false);
		}
		else
		{
			m_SpecialMotion.SetActive(true);
		}

		// 著作権のUI表示
		ItemListParam iParam = GameController.sInstance.m_ItemList;
		// The item value, cast to int, indexes the item parameter table.
		CopyRightType copy_right = iParam.Param[(int)wearAccessoryInfo.ToItemList()].CopyRightType;
		switch( copy_right )
		{
			case CopyRightType.FUNASSYI:
			{
				m_CopyRightText.gameObject.SetActive(true);
				m_CopyRightText.SetTextByKeyString("COPYRIGHT_FUNASSYI");
				break;
			}
			default:
			{
				m_CopyRightText.gameObject.SetActive(false);
				break;
			}
		}

		// Clearing first keeps pieces from the previous set from staying on the preview character.
		m_CharacterAccessory.UnSetAccessoryAll();
		wearAccessoryInfo.AccessoryList.ForEach((gear) => {
			m_CharacterAccessory.SetAccessory(gear, false);
			m_CharacterAnime.SyncAccessoryAnime(true);
		});

		SetUpTotalPrice(totalCoinPrice, totalRubyPrice);
	}

	private void SetUpTotalPrice(int totalCoinPrice, int totalRubyPrice)
	{
		// Only one currency's label and sprite are active at a time, chosen by the same -1 rule
		// used in StartPurchase.
		bool purchaseRuby = (totalCoinPrice == -1);

		m_Total.rubyPrice.text = totalRubyPrice.ToString();
		m_Total.rubyPrice.gameObject.SetActive(purchaseRuby);
		m_Total.rubySprite.gameObject.SetActive(purchaseRuby);

		m_Total.coinPrice.text = totalCoinPrice.ToString();
		m_Total.coinPrice.gameObject.SetActive(!purchaseRuby);
		m_Total.coinSprite.gameObject.SetActive(!purchaseRuby);
	}

	private void PurchaseParticleUI()
	{

		GameObject ParticleObj = (GameObject)Instantiate(m_PurchaseParticleUIPrefab);

		Transform tr = ParticleObj.transform;
		// Parenting to the dialog makes the local scale and m_PurchaseParticleUIPos relative to
		// this dialog.
		tr.parent = this.transform;
		tr.localScale = Vector3.one;
		tr.localPosition = m_PurchaseParticleUIPos;
	}
}
