/*
 * Friend-invite dialog with two tabs: an invite page that shows the invite code and offers copying
 * and SNS sharing, and a serial-code page. StartOpen picks the Japanese or other-language SNS
 * button group by Property.LanguageIndex, rebinds the share button fields to that group's
 * children, localizes the labels, assigns the tab buttons' render camera, clears the keyboard
 * input and opens on the invite tab. ButtonReleased dispatches on the pressed button's name, and
 * the three UISet methods swap panels, tab colors and colliders so the current tab's button cannot
 * be pressed again. FinishClose clears the LINE partner token before hiding.
 */
using UnityEngine;

public class FriendDialog : DialogBase
{
    private const int FriendMaxCount = 10;

    public GameObject m_InviteGameObject;

    public GameObject m_InputSerialGameObject;

    public GameObject m_AlreadyInputSerialGameObject;

    public GameObject m_CopyButton;

    public exSpriteBorder m_InviteButton;

    public exSpriteBorder m_InputSerialButton;

    public TextMeshHelper m_InviteButtonText;

    public TextMeshHelper m_InputSerialButtonText;

    public TextMeshHelper m_FriendTitle;

    public TextMeshHelper m_FriendSubTitle;

    public TextMeshHelper m_FriendCountText;

    public TextMeshHelper m_FiendCodeTitle;

    public TextMeshHelper m_FiendCodeText;

    public TextMeshHelper m_CopyText;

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

    public GameObject m_RubyCountBg;

    /// <summary>
    /// Set while the input keyboard is open; the keyboard's callback sets it back to null.
    /// </summary>
    private Keyboard m_CurrentKeyboard;

    public Keyboard m_InputButton;

    public TextMeshHelper m_InputSubTitle;

    public TextMeshHelper m_InputAttentionText;

    public TextMeshHelper m_FailureText;

    public TextMeshHelper m_InputText;

    public TextMeshHelper m_FriendCode;

    public TextMeshHelper m_AlreadyInputText;

    public TextMeshHelper m_RubyCountText;

    /// <summary>
    /// Inserted as {0} into the LINE and Facebook share templates and sent to the clipboard by
    /// CopyButton; starts empty.
    /// </summary>
    private string m_InviteCode = string.Empty;

    /// <summary>
    /// The selected tab button gets this border color with white text, and the unselected one gets
    /// a white border with the dark text color below.
    /// </summary>
    private Color m_ActiveBgBorderColor = new Color(0.9f, 0.435f, 0.06f, 1f);

    private Color m_NonActiveBgBorderColor = Color.white;

    private Color m_ActiveTextColor = Color.white;

    private Color m_NonActiveTextColor = new Color(0.23f, 0.114f, 0f, 1f);

    /// <summary>
    /// Set on the first OK press by InputCheck and cleared whenever the invite tab is shown, so
    /// repeated OK presses leave it set.
    /// </summary>
    private bool m_PushOkButtonFlag;

    /// <summary>
    /// Chooses which page SerialInputButton opens: the already-entered notice when true, the input
    /// page otherwise.
    /// </summary>
    private bool m_AlreadyInputSerialFlag;

    public override void ButtonReleased(ButtonManager iButton)
    {
        string text = string.Empty;
        string message = string.Empty;
        string textJP = string.Empty;
        // All three share texts are formatted on every button press, whichever button it is; each
        // template takes the invite code as {0}.
        text = string.Format(GameString.GetString("LINETEXT", false, true), this.m_InviteCode);
        message = string.Format(GameString.GetString("FACEBOOK_TEXT_1", false, true), this.m_InviteCode);
        textJP = string.Format(GameString.GetString("FACEBOOK_TEXT_2", false, true), this.m_InviteCode);
        string name = iButton.name;
        switch (name)
        {
            case "CloseButton":
                UIController.CloseDialog(base.name, null);
                break;
            case "InviteButton":
                this.InviteUISet();
                break;
            case "SerialInputButton":
                // Both branches mark the serial tab as selected; only the panel shown differs.
                if (this.m_AlreadyInputSerialFlag)
                {
                    this.AlreadyInputSerialUISet();
                }
                else
                {
                    this.InputSerialUISet();
                }
                break;
            case "CopyButton":
                Native.CopyText(this.m_InviteCode);
                break;
            case "MailButton":
                // Each share path logs a page view under FriendInvite/ before handing off to the
                // native call.
                Native.TrackPageView("FriendInvite/MAIL");
                Native.OpenMail(GameString.GetString("MAIL_INVITE_SUBJECT", false, true), text, string.Empty);
                break;
            case "TwitterButton":
                Native.TrackPageView("FriendInvite/TW");
                // Twitter gets the LINE text plus a space and the localized hash tag.
                Native.PostTwitter(text + " " + GameString.GetString("HASH_TAG", false, true), null);
                break;
            case "LineButton":
                Native.TrackPageView("FriendInvite/LI");
                Native.PostLine(text, null);
                break;
            case "FaceBookButton":
                Native.TrackPageView("FriendInvite/FB");
                // Facebook gets the game title, the first share text, the second share text and
                // the localized icon address as separate arguments.
                Native.postFacebook("http://share.example/r/h/e/", GameString.GetString("GAME_TITLE", false, true), message, textJP, GameString.GetString("SHARE_ICON_URL", false, true));
                break;
            case "WhatsappButton":
                Native.TrackPageView("FriendInvite/WA");
                Native.PostWhatsApp(text, null);
                break;
            case "InputButton":
                // Fetches the Keyboard component from m_InputButton and opens it; the callback
                // only drops the stored reference.
                this.m_CurrentKeyboard = this.m_InputButton.GetComponent<Keyboard>();
                this.m_CurrentKeyboard.Open(delegate(Keyboard.RESULT result, string inputText)
                {
                    this.m_CurrentKeyboard = null;
                });
                break;
            case "OkButton":
                this.InputCheck();
                break;
        }
    }

    protected override void StartOpen()
    {
        this.m_RubyCountText.text = string.Empty;
        Native.TrackPageView("FriendInvite");
        // LanguageIndex 0 uses the Japanese SNS group; any other value uses the other group.
        if (Property.LanguageIndex != 0)
        {
            this.m_SNSJP.SetActive(false);
            this.m_SNSUS.SetActive(true);
            Transform transform = null;
            // FindChild returns null for a missing child, in which case the field keeps its
            // Inspector reference. Rebinding has to happen before InviteUISet, whose SNSCheck
            // toggles these fields.
            transform = this.m_SNSUS.transform.FindChild("FaceBookButton");
            if (transform != null)
            {
                this.m_FaceBookButton = transform.gameObject;
            }
            transform = this.m_SNSUS.transform.FindChild("LineButton");
            if (transform != null)
            {
                this.m_LineButton = transform.gameObject;
            }
            transform = this.m_SNSUS.transform.FindChild("MailButton");
            if (transform != null)
            {
                this.m_MailButton = transform.gameObject;
            }
            transform = this.m_SNSUS.transform.FindChild("TwitterButton");
            if (transform != null)
            {
                this.m_TwitterButton = transform.gameObject;
            }
            transform = this.m_SNSUS.transform.FindChild("WhatsappButton");
            if (transform != null)
            {
                this.m_WhatsappButton = transform.gameObject;
            }
        }
        else
        {
            this.m_SNSJP.SetActive(true);
            this.m_SNSUS.SetActive(false);
            Transform transform2 = null;
            transform2 = this.m_SNSJP.transform.FindChild("FaceBookButton");
            if (transform2 != null)
            {
                this.m_FaceBookButton = transform2.gameObject;
            }
            transform2 = this.m_SNSJP.transform.FindChild("LineButton");
            if (transform2 != null)
            {
                this.m_LineButton = transform2.gameObject;
            }
            transform2 = this.m_SNSJP.transform.FindChild("MailButton");
            if (transform2 != null)
            {
                this.m_MailButton = transform2.gameObject;
            }
            transform2 = this.m_SNSJP.transform.FindChild("TwitterButton");
            if (transform2 != null)
            {
                this.m_TwitterButton = transform2.gameObject;
            }
            transform2 = this.m_SNSUS.transform.FindChild("WhatsappButton");
            if (transform2 != null)
            {
                this.m_WhatsappButton = transform2.gameObject;
            }
        }
        // Labels and render camera are set before InviteUISet recolors the tab buttons, and the
        // serial tab button is hidden last so it stays hidden even though InviteUISet enables its
        // collider.
        this.TextSet();
        this.BorderCameraSet();
        this.m_InputButton.Clear();
        this.InviteUISet();
        this.m_InputSerialButton.gameObject.SetActive(false);
    }

    public void initComplete()
    {
    }

    protected override void Open()
    {
    }

    protected override void FinishOpen()
    {
    }

    protected override void Opened()
    {
        this.CheckTouch();
    }

    protected override void StartClose()
    {
    }

    protected override void Close()
    {
    }

    protected override void FinishClose()
    {
        // Clears LINE matching state each time the dialog finishes closing, before the object is
        // deactivated.
        LINEMatching.ClearPartnerLineToken();
        base.gameObject.SetActive(false);
    }

    private void TextSet()
    {
        // Each label is filled from a GameString key; m_FriendCode gets the invite code title here
        // and is emptied again when the serial input page opens.
        this.m_InputSerialButtonText.SetTextByKeyString("INPUT_SERIALCODE", true, string.Empty);
        this.m_InviteButtonText.SetTextByKeyString("INVITE_FRIEND", true, string.Empty);
        this.m_FriendTitle.SetTextByKeyString("FRIEND_TITLE_NORMAL", true, string.Empty);
        this.m_FriendSubTitle.SetTextByKeyString("FRIEND_SUBTITLE", true, string.Empty);
        this.m_FriendCode.SetTextByKeyString("INVITE_CODE_TITLE", true, string.Empty);
        this.m_CopyText.SetTextByKeyString("COPY", true, string.Empty);
        this.m_MailText.SetTextByKeyString("MAIL", true, string.Empty);
        this.m_TwitterText.SetTextByKeyString("TWITTER", true, string.Empty);
        this.m_LineText.SetTextByKeyString("LINE", true, string.Empty);
        this.m_FaceBookText.SetTextByKeyString("FACEBOOK", true, string.Empty);
        this.m_InputSubTitle.SetTextByKeyString("FRIEND_SERIALCODE_SUBTITLE", true, string.Empty);
        this.m_InputAttentionText.SetTextByKeyString("INPUT_ATTENTION", true, string.Empty);
        this.m_FailureText.SetTextByKeyString("INPUT_FAILURE", true, string.Empty);
        this.m_InputText.SetTextByKeyString("INPUT", true, string.Empty);
        this.m_AlreadyInputText.SetTextByKeyString("ALREADY_INPUT_FRIEND_SERIAL", true, string.Empty);
        this.m_FiendCodeTitle.SetTextByKeyString("INVITE_CODE_TITLE", true, string.Empty);
    }

    /// <summary>
    /// Shows only the invite panel, marks the invite tab as selected and disables its collider
    /// while enabling the serial tab's, then refreshes SNS button visibility and resets the OK
    /// flag.
    /// </summary>
    private void InviteUISet()
    {
        this.m_InviteGameObject.SetActive(true);
        this.m_InputSerialGameObject.SetActive(false);
        this.m_AlreadyInputSerialGameObject.SetActive(false);
        this.m_InviteButton.color = this.m_ActiveBgBorderColor;
        this.m_InviteButtonText.SetColor(this.m_ActiveTextColor);
        this.m_InputSerialButton.color = this.m_NonActiveBgBorderColor;
        this.m_InputSerialButtonText.SetColor(this.m_NonActiveTextColor);
        // A missing BoxCollider is skipped; with one present, the selected tab button stops
        // receiving touches.
        BoxCollider inviteCollider = this.m_InviteButton.GetComponent<BoxCollider>();
        if (inviteCollider != null)
        {
            inviteCollider.enabled = false;
        }
        BoxCollider inputSerialCollider = this.m_InputSerialButton.GetComponent<BoxCollider>();
        if (inputSerialCollider != null)
        {
            inputSerialCollider.enabled = true;
        }
        this.SNSCheck();
        this.m_PushOkButtonFlag = false;
    }

    /// <summary>
    /// Uses the UI controller's camera when a UIController instance exists, otherwise the camera on
    /// the GameObject named TitleCamera; a null camera leaves both render cameras unchanged.
    /// </summary>
    private void BorderCameraSet()
    {
        Camera camera = null;
        if (UIController.sInstance != null)
        {
            camera = UIController.sInstance.m_UICamera;
        }
        else
        {
            camera = GameObject.Find("TitleCamera").GetComponent<Camera>();
        }
        if (camera != null)
        {
            this.m_InviteButton.renderCamera = camera;
            this.m_InputSerialButton.renderCamera = camera;
        }
    }

    /// <summary>
    /// Shows only the serial input panel and selects the serial tab, swapping colors and colliders
    /// relative to InviteUISet; it also hides the failure text and empties the friend code label.
    /// </summary>
    private void InputSerialUISet()
    {
        this.m_InviteGameObject.SetActive(false);
        this.m_InputSerialGameObject.SetActive(true);
        this.m_AlreadyInputSerialGameObject.SetActive(false);
        this.m_InviteButton.color = this.m_NonActiveBgBorderColor;
        this.m_InviteButtonText.SetColor(this.m_NonActiveTextColor);
        this.m_InputSerialButton.color = this.m_ActiveBgBorderColor;
        this.m_InputSerialButtonText.SetColor(this.m_ActiveTextColor);
        BoxCollider inviteCollider = this.m_InviteButton.GetComponent<BoxCollider>();
        if (inviteCollider != null)
        {
            inviteCollider.enabled = true;
        }
        BoxCollider inputSerialCollider = this.m_InputSerialButton.GetComponent<BoxCollider>();
        if (inputSerialCollider != null)
        {
            inputSerialCollider.enabled = false;
        }
        this.m_FailureText.gameObject.SetActive(false);
        this.m_FriendCode.SetText(string.Empty);
    }

    /// <summary>
    /// Same tab selection as InputSerialUISet, but shows the already-entered panel and leaves the
    /// failure text and code label as they are.
    /// </summary>
    private void AlreadyInputSerialUISet()
    {
        this.m_InviteGameObject.SetActive(false);
        this.m_InputSerialGameObject.SetActive(false);
        this.m_AlreadyInputSerialGameObject.SetActive(true);
        this.m_InviteButton.color = this.m_NonActiveBgBorderColor;
        this.m_InviteButtonText.SetColor(this.m_NonActiveTextColor);
        this.m_InputSerialButton.color = this.m_ActiveBgBorderColor;
        this.m_InputSerialButtonText.SetColor(this.m_ActiveTextColor);
        BoxCollider inviteCollider = this.m_InviteButton.GetComponent<BoxCollider>();
        if (inviteCollider != null)
        {
            inviteCollider.enabled = true;
        }
        BoxCollider inputSerialCollider = this.m_InputSerialButton.GetComponent<BoxCollider>();
        if (inputSerialCollider != null)
        {
            inputSerialCollider.enabled = false;
        }
    }

    private void InputCheck()
    {
        if (!this.m_PushOkButtonFlag)
        {
            this.m_PushOkButtonFlag = true;
        }
    }

    private void InputSccess()
    {
    }

    private void InputFailure()
    {
        this.m_InputButton.Clear();
        this.m_FailureText.gameObject.SetActive(false);
    }

    /// <summary>
    /// LanguageIndex 0 hides mail, Twitter, Facebook and WhatsApp, leaving only LINE, which is
    /// shown when the LINE app package is installed. Other languages show WhatsApp only when its
    /// package is installed, always show Facebook, and leave mail and Twitter as they were.
    /// </summary>
    public void SNSCheck()
    {
        if (Property.LanguageIndex == 0)
        {
            this.m_MailButton.SetActive(false);
            this.m_TwitterButton.SetActive(false);
            this.m_FaceBookButton.SetActive(false);
            this.m_WhatsappButton.SetActive(false);
        }
        this.m_LineButton.SetActive(Native.checkInstallPackage("jp.naver.line.android"));
        if (Property.LanguageIndex != 0)
        {
            this.m_WhatsappButton.SetActive(Native.checkInstallPackage("com.whatsapp"));
            this.m_FaceBookButton.SetActive(true);
        }
    }

    public override bool IsMoneyEnable()
    {
        return false;
    }
}
