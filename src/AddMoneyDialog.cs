/*
 * Runs a coin shop with six packs. Each pack's button shows a ruby cost and a coin amount.
 * Pressing a pack records a page view, sends a log entry and opens the ruby-use dialog with that
 * pack's cost and coins. Update tracks whether "DialogAddMoney" is the forefront panel and calls
 * OnResume each time it becomes forefront again.
 */
using UnityEngine;
using ValraLix;

public class AddMoneyDialog : DialogBase 
{
	private const int m_MoneyButtonCount = 6;


	public TextMeshHelper[] m_CoinCountText = new TextMeshHelper[m_MoneyButtonCount];
	public TextMeshHelper[] m_RubyCountText = new TextMeshHelper[m_MoneyButtonCount];
	/// <summary>
	/// These arrays are index-aligned with the text arrays and the buttons. For example,
	/// Button_money03 uses index 2, so 100 rubies buy 105000 coins.
	/// </summary>
	private int[] m_CoinCount = new int[m_MoneyButtonCount]{ 10000,51000,105000,220000,580000,1000000};
	private int[] m_RubyCount = new int[m_MoneyButtonCount]{ 10,50,100,200,500,800};

	public TextMeshHelper m_TitleText;

	private bool m_IsFocusing;

	//----------------------------
	// 開くとき
	//----------------------------
	protected override void StartOpen()
	{
		CountTextSet();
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

	protected override void Update()
	{
		base.Update();

		// This is an edge trigger, so OnResume runs once per regain of focus, not on every frame.
		if(!m_IsFocusing && Singleton<DialogManager>.I.ForefrontPanel != null &&
		   Singleton<DialogManager>.I.ForefrontPanel.name == "DialogAddMoney")
		{
			m_IsFocusing = true;
			OnResume();
		}

		// Clearing the flag whenever another panel or no panel is forefront lets the next return
		// to the front call OnResume again.
		if(Singleton<DialogManager>.I.ForefrontPanel == null ||
		   Singleton<DialogManager>.I.ForefrontPanel.name == null ||
		   Singleton<DialogManager>.I.ForefrontPanel.name != "DialogAddMoney")
		{
			m_IsFocusing = false;
		}
	}
	private void OnResume()
	{
	}

	//押された時
	public void ButtonPressed(ButtonManager iButton)
	{
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		switch(iButton.name)
		{
			case "CloseButton":
				UIController.CloseDialog(name);
				break;
			case "Button_money01":
				Native.TrackPageView("/CoinShop/item01");
				WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7 ,0 , 0 , "/CoinShop/item01") +"]");
				UIController.OpenUseRubyDialog(m_RubyCount[0], null , "BuyCoin" , m_CoinCount[0]);
				break;
			case "Button_money02":
				Native.TrackPageView("/CoinShop/item02");
				WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7 ,0 , 0 , "/CoinShop/item02") +"]");
				UIController.OpenUseRubyDialog(m_RubyCount[1], null , "BuyCoin" , m_CoinCount[1]);
				break;
			case "Button_money03":
				Native.TrackPageView("/CoinShop/item03");
				WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7 ,0 , 0 , "/CoinShop/item03") +"]");
				UIController.OpenUseRubyDialog(m_RubyCount[2], null , "BuyCoin" , m_CoinCount[2]);
				break;
			case "Button_money04":
				Native.TrackPageView("/CoinShop/item04");
				WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7 ,0 , 0 , "/CoinShop/item04") +"]");
				UIController.OpenUseRubyDialog(m_RubyCount[3], null , "BuyCoin" , m_CoinCount[3]);
				break;
			case "Button_money05":
				Native.TrackPageView("/CoinShop/item05");
				WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7 ,0 , 0 , "/CoinShop/item05") +"]");
				UIController.OpenUseRubyDialog(m_RubyCount[4], null , "BuyCoin" , m_CoinCount[4]);
				break;
			case "Button_money06":
				Native.TrackPageView("/CoinShop/item06");
				WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7 ,0 , 0 , "/CoinShop/item06") +"]");
				UIController.OpenUseRubyDialog(m_RubyCount[5], null , "BuyCoin" , m_CoinCount[5]);
				break;
		}

	}

	public void CountTextSet()
	{
		// Both text arrays need all six entries assigned in the inspector, or this loop fails on a
		// null or missing element.
		for(int i=0; i<m_MoneyButtonCount; i++)
		{
			m_CoinCountText[i].SetText(m_CoinCount[i].ToString());
			m_RubyCountText[i].SetText(m_RubyCount[i].ToString());
		}

		m_TitleText.SetTextByKeyString("COINSHOP");
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}
}
