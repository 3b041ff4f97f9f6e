/*
 * Lets the player type a friend's code into a Keyboard input area and send it with FriendInvite.
 * StartOpen sets the failure and already-entered texts, clears the input and hides the
 * already-entered panel. OK sends the text held by m_InputButton, guarded by m_PushOkButtonFlag so
 * presses during a pending request are ignored. Back closes this dialog and then opens
 * DialogCheckInviteMethod.
 */
using UnityEngine;

public class FriendNormalInput : DialogBase
{
	private const int FriendMaxCount = 10;//フレンドの最大数をここに格納
	
	public GameObject 	m_AlreadyInputSerialGameObject;					// シリアル入力オブジェクト
	
	public TextMeshHelper m_AlreadyInputText;
	public TextMeshHelper m_FiendCodeTitle;
	
	Keyboard m_CurrentKeyboard;
	
	public Keyboard m_InputButton;						// 入力ボタン(入力エリア)
	public TextMeshHelper m_InputSubTitle;
	public TextMeshHelper m_InputAttentionText;
	public TextMeshHelper m_FailureText;
	public TextMeshHelper m_InputText;
	public TextMeshHelper m_FriendCode;
	
	
	
	bool m_PushOkButtonFlag;								// OKボタンが押されたか
	bool m_AlreadyInputSerialFlag;							// 情報取得時にシリアルを入力し終わっているか
	
	string m_InviteCode = string.Empty;
	
	public override bool IsMoneyEnable() { return false; }
	
	//ボタン入力受付
	public override void ButtonReleased(ButtonManager iButton)
	{
		
		//フレンド招待文言取得
		string LineTextWithCode = "";
		string FacebookText1WithCode = "";
		string FacebookText2WithCode = "";
		LineTextWithCode = string.Format(GameString.GetString("LINETEXT"), m_InviteCode);
		FacebookText1WithCode = string.Format(GameString.GetString("FACEBOOK_TEXT_1"), m_InviteCode);
		FacebookText2WithCode = string.Format(GameString.GetString("FACEBOOK_TEXT_2"), m_InviteCode);
		
		
		switch (iButton.name) {
			case "CloseButton" :
				UIController.CloseDialog( name, null );
				break;
			case "InviteButton":
				InviteUISet();
				break;
			case "SerialInputButton":
				// When the flag is set, the already-entered panel is shown and the input panel
				// setup is skipped.
				if(m_AlreadyInputSerialFlag) { AlreadyInputSerialUISet(); return; }
				InputSerialUISet();
				break;
			case "InputButton" :
				// The keyboard callback only drops m_CurrentKeyboard, whatever the result;
				// InputCheck reads the entered text from m_InputButton, not from this callback's
				// text.
				m_CurrentKeyboard = m_InputButton.GetComponent<Keyboard>();
				m_CurrentKeyboard.Open( ( Keyboard.RESULT result, string text ) =>
				{
					if( result == Keyboard.RESULT.SUCCESS ) {
					}
					
					m_CurrentKeyboard = null;
			    } );
				break;
			case "OkButton":
				InputCheck();
				break;
			case "BackButton":
				// The method-choice dialog is opened from the close callback, after this dialog
				// has finished closing.
				UIController.CloseDialog( name, () =>
				{
					UIController.OpenDialog("DialogCheckInviteMethod");
				} );
				break;
		}
	}
	
	// 開く直前処理
	protected override void StartOpen() {
		TextSet();
		// Any code left from an earlier opening is cleared before the dialog shows.
		m_InputButton.Clear();
		InviteUISet();
	}
	
    /// <summary>
    /// 初期化処理を終えた時に呼ばれるcallback.
    /// </summary>
    public void initComplete() {
    }
    
    // 開く処理中
    protected override void Open() {
        
    }
    
    // 開いた直後処理
    protected override void FinishOpen() {
       
    }
    
    // 開いていて、操作できる状態
    protected override void Opened() {
        CheckTouch();
    }
    
    // 閉じる直前処理
    protected override void StartClose() {
       
    }
    
    // 閉じる処理中
    protected override void Close() {
    }
    
    // 閉じた直後処理
    protected override void FinishClose() {
		// Clears the partner token held by LINEMatching each time the dialog finishes closing.
		LINEMatching.ClearPartnerLineToken();
        gameObject.SetActive( false );
    }
	
	// 文章設定
	void TextSet(){
		m_FriendCode.SetText(string.Empty);
		m_FailureText.SetTextByKeyString("INPUT_FAILURE");
		m_AlreadyInputText.SetTextByKeyString("ALREADY_INPUT_FRIEND_SERIAL");
	}

	void InviteUISet()
	{
		m_AlreadyInputSerialGameObject.SetActive( false );
		
		m_PushOkButtonFlag = false;
	}
	
	//シリアル入力
	void InputSerialUISet()
	{
		m_AlreadyInputSerialGameObject.SetActive( false );
		m_FailureText.gameObject.SetActive( false );
	}
	
	// シリアル入力済み
	void AlreadyInputSerialUISet()
	{
		m_AlreadyInputSerialGameObject.SetActive( true );
		
	}
	
	void InputCheck() {
		
		// The flag is cleared in both callbacks; success refreshes the present list, while failure
		// keeps the typed text.
		if (m_PushOkButtonFlag == false) {
			
			
			m_PushOkButtonFlag = true;
			
			WebRequest.sInstance.FriendInvite(m_InputButton.GetText(), () => {
				m_PushOkButtonFlag = false;				
				WebRequest.sInstance.GetPresentList();
				Debug.Log("invite!!!");
			}, () => {
				m_PushOkButtonFlag = false;
				Debug.Log("failer");
			});
		}
	}
	
	void InputSccess() {
		return;
	}
	
	/// <summary>
	/// Clears the entry and hides the failure text, leaving the dialog ready for another code.
	/// </summary>
	void InputFailure() {
		m_InputButton.Clear();
		m_FailureText.gameObject.SetActive( false );
		return;
	}
}
