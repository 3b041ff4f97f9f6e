/**
 * 島の名前変更ダイアログ.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Ionic.Zlib;

public class UpdateIslandNameDialog : DialogBase
{
	public delegate void OnCloseDialog();
	public delegate void OnUpdateIslandName( string newName );
	
	public const int JP_NAME_MAX_LENGTH =  10;
	public const int US_NAME_MAX_LENGTH =  15;
	/// <summary>
	/// 10 when Property.LanguageIndex is 0, otherwise 15, set in Awake; it caps the keyboard, the
	/// validation and the hint text.
	/// </summary>
	private int NAME_MAX_LENGTH = JP_NAME_MAX_LENGTH;
	
	/// <summary>
	/// Chooses SetIslandName over ChangeIslandName when registering; FinishClose resets it to
	/// false, so SetUp must run before each opening that needs sign-up mode.
	/// </summary>
	private static bool m_IsSignUpMode;
	[SerializeField]
	private GameObject m_RegisterNameObject;
	[SerializeField]
	private Keyboard m_NameInputKeyboard;
	[SerializeField]
	private TextMeshHelper m_Hint1Text;
	[SerializeField]
	private GameObject m_CloseButtonObject;

	private Keyboard m_CurrentKeyboard;

	private List<string> m_RandomKeywordHeadList = new List<string>();
	private List<string> m_RandomKeywordTailList = new List<string>();
	
	public bool isRandomName = false;
	
	/// <summary>
	/// Callbacks keyed by caller, filled by AddCallback and emptied in FinishClose; Awake replaces
	/// both dictionaries with new empty ones.
	/// </summary>
	public static Dictionary<string, OnCloseDialog> sm_OnCloseDialog;
	public static Dictionary<string, OnUpdateIslandName> sm_OnUpdateIslandName;
	
	protected void Awake(){
		if( Property.LanguageIndex != 0 ){
			NAME_MAX_LENGTH = US_NAME_MAX_LENGTH;			
		} else {
			NAME_MAX_LENGTH = JP_NAME_MAX_LENGTH;
		}
		if( m_NameInputKeyboard != null ){
			m_NameInputKeyboard.info.text_length_max = NAME_MAX_LENGTH;
		}
		base.Awake();
		LoadRandomKeyword();
		sm_OnCloseDialog = new Dictionary<string, OnCloseDialog>();
		sm_OnUpdateIslandName = new Dictionary<string, OnUpdateIslandName>();	
	}

	public static void SetUp( bool IsSignUpMode)
	{
		m_IsSignUpMode = IsSignUpMode;
	}

	protected override void StartOpen ()
	{
		m_NameInputKeyboard.Clear();
		string inputName = GetRandomName();
		m_NameInputKeyboard.SetText( inputName );
		m_NameInputKeyboard.InputText = inputName;
		// Marks the text as generated, so the first NameInputButton tap clears it instead of
		// editing it.
		isRandomName = true;

		m_RegisterNameObject.SetActive( true );
		m_CloseButtonObject.SetActive( true );
		m_Hint1Text.text = string.Format( GameString.GetString("UPDATE_ISLAND_NAME_HINT2"), NAME_MAX_LENGTH.ToString() );
	}
	
	protected override void Open ()
	{
		
	}
	
	protected override void FinishOpen ()
	{
		
	}
	
	protected override void Opened()
	{
		CheckTouch();
	}
	
	protected override void StartClose ()
	{
		
	}
	
	protected override void Close ()
	{
		
	}
	
	protected override void FinishClose ()
	{
		gameObject.SetActive(false);
		
		// キャンセルされた場合にはコールバックが呼ばれないので、ここで削除する
		sm_OnCloseDialog.Clear();
		sm_OnUpdateIslandName.Clear();

		m_IsSignUpMode = false;
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		switch (iButton.name) {
			case "CloseButton":
				// Close callbacks run before CloseDialog; FinishClose later empties both
				// dictionaries, so no update callback fires on this path.
				foreach (var callback in sm_OnCloseDialog.Values) {
					callback();
				}
				UIController.CloseDialog( name, null );
				break;
			case "NameInputButton":
				m_CurrentKeyboard = m_NameInputKeyboard.GetComponent< Keyboard >();
				if (isRandomName) {
					m_CurrentKeyboard.Clear ();
					isRandomName = false;
				}
				// The keyboard's result is ignored; RegisterButton reads the keyboard text
				// directly.
				m_CurrentKeyboard.Open ( (Keyboard.RESULT result, string text) => {
					m_CurrentKeyboard = null;
				} );
				break;
			case "RegisterButton":
				// Kept in a static field so the static OnSuccessUpdateIslandName can hand the same
				// name to callbacks and the player's island info.
				m_HasInputName = m_NameInputKeyboard.GetText();
				if( IsValidName(m_HasInputName) ) {
					// The dialog stays open here; OnSuccessUpdateIslandName closes it.
					StartWebRequest( m_HasInputName );
				}
				break;
			case "RandomButton":
				m_NameInputKeyboard.Clear();
				string inputName = GetRandomName();
				m_NameInputKeyboard.SetText( inputName );
				m_NameInputKeyboard.InputText = inputName;
				isRandomName = true;
				break;
		}
	}

	private void StartWebRequest( string name )
	{
		if( m_IsSignUpMode ) {
			WebRequest.sInstance.SetIslandName( name, ShopLevelController.GetShopLevel().ToString(), MapController.sInstance.GetLvOfExtendedField().ToString() );
		} else {
			WebRequest.sInstance.ChangeIslandName( name );
		}
	}
	
	private static string m_HasInputName = string.Empty;
	private static string m_NameTag = "DialogIslandName";
	/// <summary>
	/// After a 0.01 second wait, clears the close callbacks, passes the stored name to every update
	/// callback, writes it into the player's island info and closes the dialog by the fixed tag in
	/// m_NameTag.
	/// </summary>
	public static IEnumerator OnSuccessUpdateIslandName()
	{
		yield return new WaitForSeconds(0.01f);
		sm_OnCloseDialog.Clear();
		foreach (var callback in sm_OnUpdateIslandName.Values) {
			callback ( m_HasInputName );
		}
		PlayerController.sInstance.m_MyIslandInfo.friendDetail.name = m_HasInputName;
		UIController.CloseDialog(m_NameTag, null);
	}
	
	/// <summary>
	/// Both dictionaries use the same key; Dictionary.Add throws ArgumentException if the close
	/// dictionary already holds it.
	/// </summary>
	public static void AddCallback( string key, OnCloseDialog onCloseDialog, OnUpdateIslandName onUpdateIslandName){
		sm_OnCloseDialog.Add( key, onCloseDialog );
		sm_OnUpdateIslandName.Add( key, onUpdateIslandName );
	}

	/// <summary>
	/// Checks in order for empty input, length over NAME_MAX_LENGTH and a forbidden character; each
	/// failure opens an OK dialog with the matching message and returns false. With the limit at
	/// 15, a 16 character name fails on length.
	/// </summary>
	bool IsValidName(string name)
	{
		char[] kInvalidChars = {
			'"', // マルチバイト文字でシングルクォートのみ引っかからないのでダブルクォートで代用
		};
		int invalidIndex = -1;
		int nameLengthMax = NAME_MAX_LENGTH;

		if (string.IsNullOrEmpty(name)) {
			StartCoroutine(UIController.OpenOkDialog(string.Empty, GameString.GetString("ERROR_INPUT_EMPTY"), null, null, false));
			return false;
		}
		if (name.Length > nameLengthMax) {
			StartCoroutine(UIController.OpenOkDialog(string.Empty, string.Format(GameString.GetString("ERROR_INPUT_LENGTH_OVER"), nameLengthMax), null, null, false));
			return false;
		}
		// IndexOfAny gives the first forbidden character's position, which is shown in the
		// message.
		if ((invalidIndex = name.IndexOfAny(kInvalidChars)) != -1) {
			StartCoroutine(UIController.OpenOkDialog(string.Empty, string.Format(GameString.GetString("ERROR_INPUT_INVALID_CHARA"), name[invalidIndex]), null, null, false));
			return false;
		}
		return true;
	}

	#region ランダムネーム

	private void LoadRandomKeyword()
	{
		// Entries with KeyIndex 0 become heads and all others tails; both lists hold string keys
		// that GetRandomName resolves through GameString.
		RandomIslandNameList list = (RandomIslandNameList)Resources.Load("RandomIslandNameList.param");
		foreach (RandomIslandNameList.InnerClass inner in list.Param) {
			if (inner.KeyIndex == 0) {
				m_RandomKeywordHeadList.Add (inner.StringKey);
			} else {
				m_RandomKeywordTailList.Add (inner.StringKey);
			}
		}
	}
	
	private string GetRandomName()
	{
		string head = string.Empty;
		string tail = string.Empty;

		List<string> candidateList;
		if (Property.LanguageIndex!=0) {
			if (UnityEngine.Random.Range(0, 1) <= 0) {
				//head先をランダム
				head = GameString.GetString(m_RandomKeywordHeadList[UnityEngine.Random.Range(0, m_RandomKeywordHeadList.Count)]);
				//tailを残りの文字で作れるものか調べる
				candidateList = new List<string>();
				// Keeps only tails that fit beside the head within 15 characters: a 9 character
				// head allows tails of up to 6. If none fit, the tail stays empty and the name is
				// the head alone.
				for (int count = 0; count < m_RandomKeywordTailList.Count; count++) {
					string work = GameString.GetString(m_RandomKeywordTailList[count]);
					if (work.Length <= US_NAME_MAX_LENGTH - head.Length) {
						candidateList.Add(work);
					}
				}
				if (candidateList.Count > 0) {
					tail = candidateList[UnityEngine.Random.Range(0, candidateList.Count)];
				}
			} else {
				//tail先をランダム
				tail = GameString.GetString(m_RandomKeywordTailList[UnityEngine.Random.Range(0, m_RandomKeywordTailList.Count)]);
				//headを残りの文字で作れるものか調べる
				candidateList = new List<string>();
				// Mirror of the tail filter, keeping heads no longer than 15 minus the tail's
				// length.
				for (int count = 0; count < m_RandomKeywordHeadList.Count; count++) {
					string work = GameString.GetString(m_RandomKeywordHeadList[count]);
					if (work.Length <= US_NAME_MAX_LENGTH - tail.Length) {
						candidateList.Add(work);
					}
				}
				if (candidateList.Count > 0) {
					head = candidateList[UnityEngine.Random.Range(0, candidateList.Count)];
				}
			}
		} else {
			//日本語は文字数等の条件なし
			head = GameString.GetString(m_RandomKeywordHeadList[UnityEngine.Random.Range(0, m_RandomKeywordHeadList.Count)]);
			// Random.Range with int arguments excludes the maximum, so each index lands in 0 to
			// Count - 1.
			tail = GameString.GetString(m_RandomKeywordTailList[UnityEngine.Random.Range(0, m_RandomKeywordTailList.Count)]);
		}
		return head + tail;
	}
	#endregion

	public override bool IsMoneyEnable() {
		return false;
	}
}
