/*
 * Runs a two-tab friend dialog. The invite tab shows the player's invite code and remaining invite
 * count from GetFriendInviteInfo. The serial tab takes another player's code on the m_InputButton
 * pad and sends it with FriendEasyInvite. StartOpen sets the localized texts, binds both tab
 * sprites to a camera, then selects the invite tab. Each tab switch recolors the two tab sprites
 * and flips their colliders so only the unselected tab can be pressed. The fetched alreadyInvite
 * value decides whether the serial tab shows the input panel or the already-entered panel, and
 * m_PushOkButtonFlag stops a second OK press from sending while a request is pending.
 */
using UnityEngine;
using System;

public class FriendEasyInviteDialog : DialogBase
{
	private const int FriendMaxCount = 10;//フレンドの最大数をここに格納
	
	public GameObject 	m_InviteGameObject;					// 招待オブジェクト
	public GameObject 	m_InputSerialGameObject;			// シリアル入力オブジェクト
	public GameObject 	m_AlreadyInputSerialGameObject;		// シリアル入力済みオブジェクト
	
	public exSpriteBorder m_InviteButton;       			// （ボタン化させる）招待のスプライト
	public exSpriteBorder m_InputSerialButton;  			// （ボタン化させる）シリアル入力のスプライト
	
	public TextMeshHelper m_InviteButtonText;
	public TextMeshHelper m_InputSerialButtonText;
	
	public TextMeshHelper m_FriendTitle;
	public TextMeshHelper m_FriendSubTitle;
	public TextMeshHelper m_FriendCountText;
	public TextMeshHelper m_FiendCodeText;
	public TextMeshHelper m_CopyText;
	public GameObject m_RubyCountBg;
	
	public NumberCode m_InputButton;						// 入力ボタン
	public TextMeshHelper m_InputSubTitle;
	public TextMeshHelper m_InputAttentionText;
	public TextMeshHelper m_FailureText;
	public TextMeshHelper m_InputText;
	public TextMeshHelper m_FriendCode;
	public TextMeshHelper m_AlreadyInputText;
	
	bool m_PushOkButtonFlag;								// OKボタンが押されたか
	bool m_AlreadyInputSerialFlag;							// 情報取得時にシリアルを入力し終わっているか
	
	string m_InviteCode = string.Empty;
	
	/// <summary>
	/// The selected tab uses the active border and text colors and the other tab the non-active
	/// pair; the three UISet methods swap them.
	/// </summary>
	private	Color m_ActiveBgBorderColor		= new Color(0.9f, 0.435f, 0.06f, 1f);
	private	Color m_NonActiveBgBorderColor	= Color.white;
	private	Color m_ActiveTextColor			= Color.white;
	private	Color m_NonActiveTextColor		= new Color(0.23f, 0.114f, 0f, 1f);
	
	public override bool IsMoneyEnable() { return false; }
	
	//ボタン入力受付
	public override void ButtonReleased(ButtonManager iButton)
	{
		// Buttons are told apart by GameObject name; a name not listed here does nothing.
		switch (iButton.name) {
			case "CloseButton" :
				UIController.CloseDialog( name, null );
				break;
			case "InviteButton":
				InviteUISet();
				break;
			case "SerialInputButton":
				// The flag holds the last alreadyInvite value fetched in InviteUISet, and stays
				// false until that request has answered.
				if(m_AlreadyInputSerialFlag) { AlreadyInputSerialUISet(); return; }
				InputSerialUISet();
				break;
			case "OkButton":
				InputCheck();
				break;
		}
	}
	
	// 開く直前処理
	protected override void StartOpen() {
		TextSet();
		BorderCameraSet();
		InviteUISet();
		
		// Hidden here so the serial tab cannot be chosen before the invite info arrives; the
		// GetFriendInviteInfo callback shows it again.
		m_InputSerialButton.gameObject.SetActive( false );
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
		LINEMatching.ClearPartnerLineToken();
        gameObject.SetActive( false );
    }
	
	// 文章設定
	void TextSet(){
		m_InputSerialButtonText.SetTextByKeyString("INPUT_SERIALCODE_EASY");
		m_InviteButtonText.SetTextByKeyString("INVITE_FRIEND_EASY");
		
		m_FriendTitle.SetTextByKeyString("FRIEND_TITLE_EASY");
		m_FriendSubTitle.SetTextByKeyString("FRIEND_SUBTITLE_EASY");
		m_FriendCode.SetTextByKeyString("INVITE_CODE_TITLE");
		m_CopyText.SetTextByKeyString("COPY");
		
		m_InputSubTitle.SetTextByKeyString("FRIEND_SERIALCODE_SUBTITLE_EASY");
		m_InputAttentionText.SetTextByKeyString("INPUT_ATTENTION");
		m_FailureText.SetTextByKeyString("INPUT_FAILURE");
		m_InputText.SetTextByKeyString("INPUT");
		m_AlreadyInputText.SetTextByKeyString("ALREADY_INPUT_FRIEND_SERIAL");
	}
	
	//（ボタン化させる）招待のスプライトを選択
	void InviteUISet(){		
		m_InviteGameObject.SetActive( true );
		m_InputSerialGameObject.SetActive( false );
		
		m_AlreadyInputSerialGameObject.SetActive( false );
		
		m_InviteButton.color = m_ActiveBgBorderColor;
		m_InviteButtonText.SetColor( m_ActiveTextColor );
		m_InputSerialButton.color = m_NonActiveBgBorderColor;
		m_InputSerialButtonText.SetColor( m_NonActiveTextColor );
		
		// Disabling the selected tab's collider stops it from being pressed again, while the other
		// tab stays pressable.
		BoxCollider inviteCollider = m_InviteButton.GetComponent<BoxCollider>();
        if (inviteCollider != null )
            inviteCollider.enabled = false;
		
		BoxCollider inputSerialCollider = m_InputSerialButton.GetComponent<BoxCollider>();
	    if (inputSerialCollider != null )
	        inputSerialCollider.enabled = true;
		
		// Sent on every switch to the invite tab. The remaining count is max minus used, e.g.
		// maxInviteCount 10 and inviteCount 3 show 7 through the FRIEND_COUNT format.
		WebRequest.sInstance.GetFriendInviteInfo(result => {
			m_FriendCountText.SetText( String.Format(GameString.GetString("FRIEND_COUNT"), result.maxInviteCount - result.inviteCount));
			
			m_InviteCode = result.inviteCode;
			m_FiendCodeText.SetText(m_InviteCode);
				
			m_AlreadyInputSerialFlag = result.alreadyInvite;
			m_InputSerialButton.gameObject.SetActive( true );
		});
		
		// Reopening the invite tab unlocks the OK button for the next entry.
		m_PushOkButtonFlag = false;
	}


	void BorderCameraSet(){
		Camera camera = null;
		
		// Uses the UI controller's camera when a controller exists, else the camera component on
		// the object named TitleCamera.
		if( UIController.sInstance != null ) {
			camera = UIController.sInstance.m_UICamera;
		} else {
			camera = GameObject.Find("TitleCamera").GetComponent<Camera>();
		}
				
		if( camera != null ) {
			m_InviteButton.renderCamera = camera;
			m_InputSerialButton.renderCamera = camera;
		}
	}
	
	//シリアル入力のスプライトを選択
	void InputSerialUISet()
	{
		m_InviteGameObject.SetActive( false );
		m_InputSerialGameObject.SetActive( true );
		
		m_AlreadyInputSerialGameObject.SetActive( false );
		
		m_InviteButton.color = m_NonActiveBgBorderColor;
		m_InviteButtonText.SetColor( m_NonActiveTextColor);
		m_InputSerialButton.color = m_ActiveBgBorderColor;
		m_InputSerialButtonText.SetColor( m_ActiveTextColor );
		
		BoxCollider inviteCollider = m_InviteButton.GetComponent<BoxCollider>();
        if (inviteCollider != null )
            inviteCollider.enabled = true;
		
		BoxCollider inputSerialCollider = m_InputSerialButton.GetComponent<BoxCollider>();
	    if (inputSerialCollider != null )
	        inputSerialCollider.enabled = false;
		
		// Each visit to the input panel starts empty: no failure text, no code label and a cleared
		// number pad.
		m_FailureText.gameObject.SetActive( false );
		m_FriendCode.SetText(string.Empty);
		m_InputButton.Clear();
	}
	
	// シリアル入力済みのスプライトを選択
	void AlreadyInputSerialUISet(){
		m_InviteGameObject.SetActive( false );
		m_InputSerialGameObject.SetActive( false );
		
		m_AlreadyInputSerialGameObject.SetActive( true );
		
		m_InviteButton.color = m_NonActiveBgBorderColor;
		m_InviteButtonText.SetColor( m_NonActiveTextColor );
		// The serial tab stays highlighted, since this panel is reached through it.
		m_InputSerialButton.color = m_ActiveBgBorderColor;
		m_InputSerialButtonText.SetColor( m_ActiveTextColor );
		
		BoxCollider inviteCollider = m_InviteButton.GetComponent<BoxCollider>();
        if (inviteCollider != null )
            inviteCollider.enabled = true;
		
		BoxCollider inputSerialCollider = m_InputSerialButton.GetComponent<BoxCollider>();
	    if (inputSerialCollider != null )
	        inputSerialCollider.enabled = false;
	}
	
	void InputCheck() {
		// The flag is set before sending and cleared in both callbacks, so only one request is in
		// flight at a time; success refreshes the present list, and failure clears the typed
		// digits for a new try.
		if (m_PushOkButtonFlag == false) {
			m_PushOkButtonFlag = true;
			
			WebRequest.sInstance.FriendEasyInvite(m_InputButton.GetText(), () => {
				m_PushOkButtonFlag = false;				
				WebRequest.sInstance.GetPresentList();
				Debug.Log("invite!!!");
			}, () => {
				m_PushOkButtonFlag = false;
				m_InputButton.Clear();
				Debug.Log("failer");
			});
		}
	}
	
	void InputSccess() {
		return;
	}
	
	void InputFailure() {
		m_InputButton.Clear();
		m_FailureText.gameObject.SetActive( false );
		return;
	}
}
