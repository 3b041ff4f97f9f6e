/**
 * ニャンコの名前変更ダイアログ.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Ionic.Zlib;

public class UpdateNyankoNameDialog : DialogBase
{
	/// <summary>
	/// Fixed at 10, the island dialog's value for LanguageIndex 0, for every language; it caps both
	/// the keyboard and validation.
	/// </summary>
	private const int NAME_MAX_LENGTH = UpdateIslandNameDialog.JP_NAME_MAX_LENGTH;

	[SerializeField]
	private Keyboard m_NameInputKeyboard;
	[SerializeField]
	private TextMeshHelper m_Hint1Text;

	private Keyboard m_CurrentKeyboard;

	private List<string> m_RandomNyankoNameList = new List<string>();

	/// <summary>
	/// Holds the text read on the last RegisterButton tap, valid or not; being static, it is shared
	/// by every instance.
	/// </summary>
	private static string m_HasInputName = string.Empty;
	private System.Action<string> m_OnComplete = null;

	/// <summary>
	/// True while the keyboard holds a generated name; the first NameInputButton tap clears it.
	/// </summary>
	private bool m_IsRandomName = false;

	private Character m_Character;
	private CharacterAccessoryManager m_CharacterAccessory;

	private void Awake()
	{
		base.Awake ();
		if (m_NameInputKeyboard != null) {
			m_NameInputKeyboard.info.text_length_max = NAME_MAX_LENGTH;
		}

		// Every entry's string key is added; GetRandomName resolves one through GameString.
		RandomNyankoNameList list = (RandomNyankoNameList)Resources.Load("RandomNyankoNameList.param");
		foreach (RandomNyankoNameList.InnerClass inner in list.Param) {
			m_RandomNyankoNameList.Add (inner.StringKey);
		}
	}

	protected override void StartOpen ()
	{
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
	}
	
	public override void ButtonReleased(ButtonManager iButton)
	{
		switch (iButton.name) {
		case "CloseButton":
			UIController.CloseDialog( name, null );
			break;
		case "NameInputButton":
			m_CurrentKeyboard = m_NameInputKeyboard.GetComponent< Keyboard >();
			if (m_IsRandomName) {
				m_CurrentKeyboard.Clear ();
				m_IsRandomName = false;
			}
			m_CurrentKeyboard.Open ( (Keyboard.RESULT result, string text) => {
				m_CurrentKeyboard = null;
			} );
			break;
		case "RegisterButton":
			m_HasInputName = m_NameInputKeyboard.GetText();
			// A valid name is applied locally at once; no web request is made and the dialog
			// closes in RegisterNewName.
			if( IsValidName(m_HasInputName) ) {
				RegisterNewName( m_HasInputName );
			}
			break;
		case "RandomButton":
			m_NameInputKeyboard.Clear();
			string inputName = GetRandomName();
			m_NameInputKeyboard.SetText( inputName );
			m_NameInputKeyboard.InputText = inputName;
			m_IsRandomName = true;
			break;
		}
	}

	/// <summary>
	/// Must run before a name is registered, since RegisterNewName writes to the stored character
	/// and calls the stored callback.
	/// </summary>
	public void SetUp( Character character, CharacterAccessoryManager accessory, System.Action<string> onComplete )
	{
		m_Character = character;
		m_CharacterAccessory = accessory;
		m_OnComplete = onComplete;
	}

	private void RegisterNewName( string name )
	{
		// The character's name is set before the callback runs, so the callback already sees it,
		// and the dialog closes afterwards.
		m_Character.m_NName = name;
		if (m_OnComplete != null) {
			m_OnComplete (name);
		}

		UIController.CloseDialog (base.name, null);
	}

	/// <summary>
	/// Same checks as the island dialog with a limit of 10: empty, then length, then the double
	/// quote; an 11 character name fails on length with a message showing 10.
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
		if ((invalidIndex = name.IndexOfAny(kInvalidChars)) != -1) {
			StartCoroutine(UIController.OpenOkDialog(string.Empty, string.Format(GameString.GetString("ERROR_INPUT_INVALID_CHARA"), name[invalidIndex]), null, null, false));
			return false;
		}
		return true;
	}
	
	#region ランダムネーム
	private string GetRandomName()
	{
		// Random.Range with int arguments excludes the maximum, so any entry in the list can be
		// picked.
		string name = GameString.GetString( m_RandomNyankoNameList[UnityEngine.Random.Range(0, m_RandomNyankoNameList.Count)] );
		return name;
	}
	#endregion


	public override bool IsMoneyEnable() {
		return false;
	}
}
