/*
 * Previews a friend-island firework decoration and confirms its purchase. SetIndex and SetUp must
 * run before OK is pressed. They fill static fields that the static coroutines
 * OnSuccessSetIslandDeco and OnFailedSetIslandDeco read after the SetIslandDeco request, when they
 * charge the price, update the player's own island and close this dialog by name. FinishClose runs
 * actionYes or actionNo depending on whether OK or ByeBye was pressed last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PreviewIslandDeco : DialogBase
{
	private const string NAME_TAG = "DialogPreviewIslandDeco";

	[SerializeField]
	private Transform m_DecoLocater;

	[SerializeField]
	private TextMeshHelper m_NameText;

	[SerializeField]
	private TextMeshHelper m_PriceText;

	[SerializeField]
	private TextMeshHelper m_TimeText;

	[SerializeField]
	private TextMeshHelper m_NotesText;

	[SerializeField]
	private TextMeshHelper m_EffectText;

	[SerializeField]
	private Transform m_CoinObject;

	/// <summary>
	/// Coin icon positions indexed by the number of digits in the price minus one, 13 units further
	/// left for each extra digit; covers prices of one to seven digits.
	/// </summary>
	private Vector3[] m_CoinIconPosition = new Vector3[7]
	{
		new Vector3(-210f, 196f, -10f),
		new Vector3(-223f, 196f, -10f),
		new Vector3(-236f, 196f, -10f),
		new Vector3(-249f, 196f, -10f),
		new Vector3(-262f, 196f, -10f),
		new Vector3(-275f, 196f, -10f),
		new Vector3(-288f, 196f, -10f)
	};

	/// <summary>
	/// These are static so the static coroutines can read them without an instance.
	/// </summary>
	private static int m_Index;

	private static int m_Price;

	private static int m_TimeMin;

	private static string m_DecoNameKey;

	/// <summary>
	/// The duration in seconds, sent as a string with the purchase request.
	/// </summary>
	private int m_DecoTimeSec;

	private System.Action actionYes;

	private System.Action actionNo;

	private bool isPressedYes;

	private GameObject m_DecoObject;

	private bool m_IsFocusing;

	public void SetIndex(int index)
	{
		m_Index = index;
	}

	public void SetUp(IslandDecoShopList.InnerClass param)
	{
		m_Price = param.Price;
		m_DecoTimeSec = param.TimeMin * 60;
		m_DecoNameKey = param.NameKey;
		SetDecoration(param.DecoPrefabName);
		SetName(GameString.GetString(param.NameKey));
		SetPrice(param.Price);
		SetCoinIcon(param.Price);
		SetTime(param.TimeMin);
	}

	public void SetAction(System.Action actYes, System.Action actNo)
	{
		actionYes = actYes;
		actionNo = actNo;
	}

	/// <summary>
	/// Clones the first firework prefab whose name matches, places it on the UI layer in front of
	/// the locater and switches it to preview mode. If no prefab matches, nothing is created.
	/// StartClose destroys it.
	/// </summary>
	private void SetDecoration(string name)
	{
		GameObject[] fireworkPrefabs = FriendIslandController.GetFireworkPrefabs();
		GameObject[] array = fireworkPrefabs;
		foreach (GameObject gameObject in array)
		{
			if (gameObject.name == name)
			{
				m_DecoObject = Object.Instantiate(gameObject);
				m_DecoObject.layer = LayerMask.NameToLayer("Nyanko UI");
				m_DecoObject.transform.parent = m_DecoLocater;
				m_DecoObject.transform.localPosition = new Vector3(0f, 0f, -1f);
				m_DecoObject.transform.localScale = new Vector3(1f, 1f, 1f);
				Fireworks component = m_DecoObject.GetComponent<Fireworks>();
				if (component != null)
				{
					component.SetReviewMode();
				}
				break;
			}
		}
	}

	private void SetName(string text)
	{
		m_NameText.text = text;
	}

	private void SetPrice(int price)
	{
		m_PriceText.text = "<color='#ffa500ff'>" + price + "</color> " + GameString.GetString("FRIEND_ISLAND_DECOSHOP_PURCHASE");
	}

	/// <summary>
	/// A price of 1500 has 4 digits, so index 3 gives x -249. Languages other than Japanese shift
	/// it another 46 left, giving -295.
	/// </summary>
	private void SetCoinIcon(int price)
	{
		int digits = price.ToString().Length;
		if (Property.LanguageIndex == Property.Language.LANG_JAPANESE)
		{
			m_CoinObject.localPosition = m_CoinIconPosition[digits - 1];
		}
		else
		{
			Vector3 vector = m_CoinIconPosition[digits - 1];
			vector.x -= 46f;
			m_CoinObject.localPosition = vector;
		}
	}

	private void SetTime(int min)
	{
		m_TimeMin = min;
		m_TimeText.text = string.Empty + min + string.Empty + GameString.GetString("MINUTES2");
	}

	private void SetNotes()
	{
		m_NotesText.text = GameString.GetString("FRIEND_ISLAND_DECOSHOP_CAUTION0");
	}

	protected override void StartOpen()
	{
		isPressedYes = false;
		// On a friend island the ruby counter shows placeholders while user data is fetched again.
		if (FriendIslandController.In())
		{
			UIController.sInstance.RubyCount.SetText("---");
			WebRequest.sInstance.GetUserData(null, null, false);
		}
		SetNotes();
		if (m_EffectText != null)
		{
			m_EffectText.text = GameString.GetString("EFFECT_TIME");
		}
	}

	protected override void Open()
	{
	}

	protected override void FinishOpen()
	{
	}

	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void StartClose()
	{
		Object.Destroy(m_DecoObject);
	}

	protected override void Close()
	{
	}

	protected override void FinishClose()
	{
		base.gameObject.SetActive(value: false);
		// isPressedYes keeps the last choice. OK sets it before checking money, so closing after a
		// shortage caution without pressing ByeBye still runs actionYes.
		if (!isPressedYes && actionNo != null)
		{
			actionNo();
		}
		else if (isPressedYes && actionYes != null)
		{
			actionYes();
		}
	}

	protected override void Update()
	{
		base.Update();
		// Calls OnResume once each time this dialog becomes the frontmost panel again. The flag is
		// cleared whenever another panel, or none, is in front.
		if (!m_IsFocusing && Singleton<DialogManager>.I.ForefrontPanel != null && Singleton<DialogManager>.I.ForefrontPanel.name == "DialogPreviewIslandDeco")
		{
			m_IsFocusing = true;
			OnResume();
		}
		if (Singleton<DialogManager>.I.ForefrontPanel == null || Singleton<DialogManager>.I.ForefrontPanel.name == null || Singleton<DialogManager>.I.ForefrontPanel.name != "DialogPreviewIslandDeco")
		{
			m_IsFocusing = false;
		}
	}

	private void OnResume()
	{
	}

	public void ButtonPressed(ButtonManager iButton)
	{
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		string buttonName = iButton.name;
		if (buttonName == null)
		{
			return;
		}
		if (!(buttonName == "ButtonOK"))
		{
			if (buttonName == "ButtonByeBye")
			{
				isPressedYes = false;
				UIController.CloseDialog(base.name);
			}
		}
		else
		{
			isPressedYes = true;
			// Money is spent only after the request succeeds. Here the price is checked against
			// the current balance: money 300 and price 500 give a shortage of -200, shown as 200.
			if (m_Price <= PlayerController.GetMoney())
			{
				WebRequest.sInstance.SetIslandDeco(m_Index, m_DecoTimeSec.ToString(), 0);
				return;
			}
			int shortage = PlayerController.GetMoney() - m_Price;
			Dictionary<string, int> dictionary = new Dictionary<string, int>();
			dictionary.Add("LostMoney", Mathf.Abs(shortage));
			UIController.OpenCautionDialog(CautionDialog.CautionType.SHORTAGE_MONEY, dictionary);
		}
	}

	/// <summary>
	/// Waits briefly, then charges the price to both money counters and logs it under the
	/// decoration's key. If the player's island fireworks exist, it switches them on with this type
	/// and a limit of m_TimeMin*60 seconds before closing the dialog.
	/// </summary>
	public static IEnumerator OnSuccessSetIslandDeco()
	{
		yield return new WaitForSeconds(0.01f);
		PlayerController.AddMoney(m_Price * -1);
		PlayerController.AddDummyMoney(m_Price * -1);
		WebRequest.sInstance.sendUseMoneyActionLog(m_Price, "Deco_" + m_DecoNameKey);
		FireworksInfoModel myIslandFireworks = FriendIslandController.GetMyIslandFireworks();
		if (myIslandFireworks != null)
		{
			myIslandFireworks.on = true;
			myIslandFireworks.typeId = m_Index;
			myIslandFireworks.limit = m_TimeMin * 60;
			FriendIslandIcon myIsland = MoveFriendIslandDialog.GetMyIsland();
			if (myIsland != null)
			{
				myIsland.SetFireworks(myIslandFireworks);
			}
		}
		UIController.CloseDialog("DialogPreviewIslandDeco");
	}

	public static IEnumerator OnFailedSetIslandDeco()
	{
		yield return new WaitForSeconds(0.01f);
		UIController.CloseDialog("DialogPreviewIslandDeco");
	}

	public override bool IsMoneyEnable()
	{
		return true;
	}
}
