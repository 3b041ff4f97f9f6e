/*
 * Shows the player's invite code, taken from the parent InviteDialogManager, with buttons that
 * copy it or post it inside localized invite text to mail and social apps. StartOpen picks the
 * button group by Property.LanguageIndex, rebinds the button fields to that group's children and
 * moves the layout for non-zero indexes. It then runs TextSet and SNSCheck. A separate one-time
 * code comes from GetOneTimePass, whose callback sets the lifetime, resets the counter and raises
 * m_StartTimer. ActiveTimer waits for that flag, counts the code down on text and meter, and opens
 * DialogTimeoutRetry when time runs out.
 */
using UnityEngine;
using System.Collections;

public class FriendNormalOutput : DialogBase
{
	const int FriendMaxCount = 10;//フレンドの最大数をここに格納
	
	public GameObject 	m_CopyButton;										//コピーボタン
	
	public TextMeshHelper m_FriendInviteTitle;
	public TextMeshHelper m_FriendMainText;
	public TextMeshHelper m_FriendSubText;
	public TextMeshHelper m_FriendNoticeText;
	public TextMeshHelper m_CopyText;
	public TextMeshHelper m_FriendInviteCode8char;
	public TextMeshHelper m_FriendInviteCode5char;
	
	public TextMeshHelper m_MailText;
	public TextMeshHelper m_TwitterText;
	public TextMeshHelper m_LineText;
	public TextMeshHelper m_FaceBookText;
	
	
	public GameObject m_SNSJP;
	public GameObject m_SNSUS;
	
	public GameObject m_FaceBookButton;
	public GameObject m_MailButton;
	public GameObject m_LineButton;
	public GameObject m_TwitterButton;
	public GameObject m_WhatsappButton;
	
	public TextMeshHelper m_TimerText;
	public GameObject m_Meter;
	
	//制限時間テキストの色
	readonly Color CODE_COLOR = new Vector4(0.85882354f, 0.08627451f, 0.15686275f, 1.0f); // #DB1628FF
		
	bool m_PushOkButtonFlag;								// OKボタンが押されたか
	
	/// <summary>
	/// Filled by TextSet from the parent manager; used for the clipboard and as argument 0 of each
	/// share text format.
	/// </summary>
	string m_InviteCode = string.Empty;
	
	//ワンタイムコードの有効時間
	float m_LifeTime = 180f;
	
	//カウンター
	float m_TimeCounter = 0.0f;
	
	//カウンター始めるかフラグ
	bool m_StartTimer = false;
	
	public override bool IsMoneyEnable() { return false; }
	
	//ボタン入力受付
	public override void ButtonReleased(ButtonManager iButton)
	{
		
		string LineTextWithCode = "";
		string FacebookText1WithCode = "";
		string FacebookText2WithCode = "";
		//フレンド招待文言取得
		LineTextWithCode = string.Format(GameString.GetString("LINETEXT"), m_InviteCode);
		FacebookText1WithCode = string.Format(GameString.GetString("FACEBOOK_TEXT_1"), m_InviteCode);
		FacebookText2WithCode = string.Format(GameString.GetString("FACEBOOK_TEXT_2"), m_InviteCode);
		
		
		switch (iButton.name) {
			case "CloseButton" :
				UIController.CloseDialog( name, null );
				break;
			
			case "BackButton":
				UIController.CloseDialog( name, () =>
				{
					UIController.OpenDialog("DialogCheckInviteMode");
				} );
				break;
						
			case "CopyButton":
				Debug.Log(m_InviteCode);
				Native.CopyText(m_InviteCode);
				UIController.OpenInviteDialogStartCoroutine("DialogCopy", string.Empty);
				break;
			
			case "MailButton":
				Native.OpenMail( GameString.GetString("MAIL_INVITE_SUBJECT"), LineTextWithCode, string.Empty );
				break;
			
			case "TwitterButton":
				// The tweet is the invite text, a space and the HASH_TAG string.
				Native.PostTwitter( LineTextWithCode + " " + GameString.GetString("HASH_TAG") );
				break;
			
			case "LineButton":
				Native.PostLine(LineTextWithCode);
				break;
			
			case "FaceBookButton":
				
				Native.postFacebook( "http://share.example/r/h/e/", GameString.GetString("GAME_TITLE"), FacebookText1WithCode, FacebookText2WithCode, GameString.GetString("SHARE_ICON_URL"));
				break;
			
			case "WhatsappButton":
				Native.PostWhatsApp(LineTextWithCode);
				break;
			
		}
	}
	
	// 開く直前処理
	protected override void StartOpen() {
		
		// Index 0 shows m_SNSJP and hides m_SNSUS, and other values do the reverse. Each button
		// field is rebound to a child of the same name and keeps its Inspector value when none is
		// found; WhatsappButton is looked up under m_SNSUS in both branches.
		if( (int)Property.LanguageIndex == 0 ) {
			m_SNSJP.SetActive(true);
			m_SNSUS.SetActive(false);
			Transform trans = null;
			trans = m_SNSJP.transform.FindChild("FaceBookButton");
			if( trans != null ) { m_FaceBookButton = trans.gameObject; }
			trans = m_SNSJP.transform.FindChild("LineButton");
			if( trans != null ) { m_LineButton = trans.gameObject; }
			trans = m_SNSJP.transform.FindChild("MailButton");
			if( trans != null ) { m_MailButton = trans.gameObject; }
			trans = m_SNSJP.transform.FindChild("TwitterButton");
			if( trans != null ) { m_TwitterButton = trans.gameObject; }		
			trans = m_SNSUS.transform.FindChild("WhatsappButton");
			if( trans != null ) { m_WhatsappButton = trans.gameObject; }		
		} else {
			m_SNSJP.SetActive(false);
			m_SNSUS.SetActive(true);
			Transform trans = null;
			trans = m_SNSUS.transform.FindChild("FaceBookButton");
			if( trans != null ) { m_FaceBookButton = trans.gameObject; }
			trans = m_SNSUS.transform.FindChild("LineButton");
			if( trans != null ) { m_LineButton = trans.gameObject; }
			trans = m_SNSUS.transform.FindChild("MailButton");
			if( trans != null ) { m_MailButton = trans.gameObject; }
			trans = m_SNSUS.transform.FindChild("TwitterButton");
			if( trans != null ) { m_TwitterButton = trans.gameObject; }		
			trans = m_SNSUS.transform.FindChild("WhatsappButton");
			if( trans != null ) { m_WhatsappButton = trans.gameObject; }
			
			//英語モードは配置を変更する
			m_FriendMainText.transform.localPosition = new Vector3(-7f,160f,-1f);
			// The path is relative to this dialog, so a child Invite with a FriendCode child must
			// exist.
			transform.Find("Invite/FriendCode").gameObject.transform.localPosition = new Vector3(-75f,75f,0f);
						
			//コピーボタン
			m_CopyButton.transform.localPosition = new Vector3(250f, -15f, -2f);
						
			m_SNSUS.transform.localPosition = new Vector3(-50f, -150f, 0f);
			
		}
		
		// These run after rebinding so SNSCheck toggles the buttons of the visible group.
		TextSet();
		SNSCheck();
		
		
		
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
	
	//ワンタイムコード制限時間カウント
	private IEnumerator ActiveTimer(){
		
		// Waits a frame at a time until a one-time code has arrived.
		while (!m_StartTimer) {
			yield return null;
		}
		
		//待たせる
		while (m_TimeCounter <= m_LifeTime) {
			
			// With lifetime 180 and counter 45.5, scale is 0.253 and the remaining time is
			// (int)134.5 = 134, giving 2 minutes 14 seconds and the text 02:14. The meter grows
			// from 0 to full as time passes.
			float scale = Mathf.Clamp01(m_TimeCounter / m_LifeTime);
			int minite = (int)(m_LifeTime - m_TimeCounter) / 60;
			int second = (int)(m_LifeTime - m_TimeCounter) % 60;
			
			m_TimerText.SetText(string.Format("{0:D2}", minite) + ":" + string.Format("{0:D2}", second));
			
			m_Meter.transform.localScale = new Vector3(scale, 1.0f, 1.0f);
			// Advancing by frame time, the loop ends once the counter passes the lifetime, so the
			// last text shown can be 00:00.
			m_TimeCounter += Time.deltaTime;
		
			yield return null;
		}
		Debug.Log("timeout");
	
		UIController.OpenInviteDialogStartCoroutine("DialogTimeoutRetry", string.Empty);
		
	}
	
	//ワンタイムコード取得
	public void GetOneTimePass(){
		m_StartTimer = false;
		WebRequest.sInstance.GetOneTimePassInfo(result =>{
			
			m_FriendInviteCode5char.SetText(result.inviteCode);
			m_FriendInviteCode5char.Color = CODE_COLOR;
			m_LifeTime = result.lifeTime;
			// A new code resets m_TimeCounter, which also restarts a countdown already running,
			// since the loop reads the counter every frame.
			m_TimeCounter = 0.0f;
			m_StartTimer = true;
		});
		
	}

	// 文章設定
	void TextSet(){
		m_FriendInviteTitle.SetTextByKeyString("NEW_FRIEND_INVITE_TITLE");
		m_FriendMainText.SetTextByKeyString("NEW_FRIEND_CODEINVITE_TEXT");
		m_FriendSubText.SetTextByKeyString("NEW_FRIEND_CODEINVITE_TITLE");
		m_FriendNoticeText.SetTextByKeyString("NEW_FRIEND_NUMBERINVITE_NOTICE_TEXT");
		m_CopyText.SetTextByKeyString("NEW_FRIEND_CODEINVITE_COPY");
		
		m_MailText.SetTextByKeyString("MAIL");
		m_TwitterText.SetTextByKeyString("TWITTER");
		m_LineText.SetTextByKeyString("LINE");
		m_FaceBookText.SetTextByKeyString("FACEBOOK");
		
		//親からコード取得する
		string inviteCode = transform.parent.gameObject.GetComponent<InviteDialogManager>().getInviteCode();
		
		m_InviteCode = inviteCode;	//クリップボードにコピー用
		m_FriendInviteCode8char.SetText(inviteCode);
		m_FriendInviteCode8char.Color = CODE_COLOR;
	}

	void InputSccess() {
		return;
	}
	
	//対応しているアプリを確認
	public void SNSCheck() {

		// For index 0, mail, Twitter, Facebook and WhatsApp are hidden, and LINE is shown for any
		// index only when its app package is installed. Other indexes show WhatsApp by the same
		// check and always show Facebook, while mail and Twitter keep their current state.
		if( (int)Property.LanguageIndex == 0 ) {
			m_MailButton.SetActive(false);
			m_TwitterButton.SetActive(false);
			m_FaceBookButton.SetActive(false);
			m_WhatsappButton.SetActive(false);
		}


		m_LineButton.SetActive( Native.checkInstallPackage("jp.naver.line.android") );
		
		if( (int)Property.LanguageIndex != 0 ) {
			m_WhatsappButton.SetActive( Native.checkInstallPackage("com.whatsapp") );
			
			m_FaceBookButton.SetActive( true );
		}
		
	}

}
