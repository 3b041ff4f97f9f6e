/*
 * Gates a follow-on action behind a one-digit multiplication question. StartOpen clears the answer
 * field and builds a fresh question. The player types an answer through a Keyboard and presses OK,
 * which compares the text to the stored product. A correct answer sets m_HasSucceeded and closes
 * the dialog, and the close callback opens whichever dialog m_NextPanel names; FinishClose then
 * runs the registered success callback and clears both. A wrong answer shows the incorrect
 * message, replaces the question and logs the failure.
 */
using System;
using UnityEngine;

public class ChargeProtectionDialog : DialogBase
{
	public TextMeshHelper m_TitleText;

	public TextMeshHelper m_Title2Text;

	public TextMeshHelper m_CorrectText;

	public TextMeshHelper m_IncorrectText;

	public TextMeshHelper m_QuestionText;

	public Keyboard m_InputAnswer;

	private Keyboard m_CurrentKeyboard;

	private int q0;

	private int q1;

	private int q2;

	private int q3;

	private int answer;

	public PurchaseItemModel m_PurchaseItemModel;

	public DialogBase m_NextPanel;

	/// <summary>
	/// Set only by Success and read in FinishClose, so the success callback fires only when the
	/// close followed a correct answer.
	/// </summary>
	private bool m_HasSucceeded;

	private Action m_OnSuccess;

	/// <summary>
	/// Only one callback is held, and a new one replaces the old. FinishClose drops it after every
	/// close, so it must be registered again before the next close.
	/// </summary>
	public void RegisterOnSuccess(Action callback)
	{
		this.m_OnSuccess = callback;
	}

	protected override void StartOpen()
	{
		this.m_InputAnswer.Clear();
		this.CreateQuestion();
		this.QuestionTextSet();
		this.TextSet();
		this.FirstTextActiveSet();
	}

	protected override void Open()
	{
	}

	protected override void FinishOpen()
	{
	}

	protected override void Opened()
	{
		base.CheckTouch();
	}

	protected override void StartClose()
	{
	}

	protected override void Close()
	{
	}

	protected override void FinishClose()
	{
		// The callback runs before the flags reset and the object is deactivated. It is cleared
		// even when the close came from the close button or followed a wrong answer.
		if (this.m_HasSucceeded && this.m_OnSuccess != null)
		{
			this.m_OnSuccess();
		}
		this.m_OnSuccess = null;
		this.m_HasSucceeded = false;
		base.gameObject.SetActive(false);
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		string name = iButton.name;
		switch (name)
		{
		case "CloseButton":
			UIController.CloseDialog(base.name, null);
			break;
		case "InputAnswer":
			this.m_CurrentKeyboard = this.m_InputAnswer.GetComponent<Keyboard>();
			// Only a SUCCESS result copies the typed text into the answer field; any other result
			// leaves the previous text in place.
			this.m_CurrentKeyboard.Open(delegate(Keyboard.RESULT result, string text)
			{
				if (result == Keyboard.RESULT.SUCCESS)
				{
					this.m_InputAnswer.SetText(text);
				}
				this.m_CurrentKeyboard = null;
			});
			break;
		case "OKButton":
			this.AnswerCheck();
			break;
		}
	}

	private void CreateQuestion()
	{
		this.m_HasSucceeded = false;
		this.q0 = 0;
		this.q1 = 0;
		this.q2 = 0;
		this.q3 = 0;
		this.answer = 0;
		do
		{
			// Unity's integer Range excludes its upper bound, so each factor is 1 to 9 and the
			// product is 1 to 81. For example, factors 7 and 8 store an answer of 56.
			this.q0 = UnityEngine.Random.Range(1, 10);
			this.q1 = UnityEngine.Random.Range(1, 10);
			this.answer = this.q0 * this.q1;
		}
		while (this.answer < 0);
	}

	public void QuestionTextSet()
	{
		string text = this.q0.ToString();
		string text2 = this.q1.ToString();
		// For factors 7 and 8 this shows "7 x 8=".
		this.m_QuestionText.SetText(text + " x " + text2 + "=");
	}

	private void TextSet()
	{
		this.m_TitleText.SetTextByKeyString("PROTECTION_TITLE", true, string.Empty);
		this.m_Title2Text.SetTextByKeyString("PROTECTION_QUESTION", true, string.Empty);
		this.m_IncorrectText.SetTextByKeyString("PROTECTION_INCORRECT", true, string.Empty);
	}

	private void FirstTextActiveSet()
	{
		this.m_TitleText.gameObject.SetActive(true);
		this.m_Title2Text.gameObject.SetActive(true);
		this.m_QuestionText.gameObject.SetActive(true);
		this.m_IncorrectText.gameObject.SetActive(false);
		this.m_CorrectText.gameObject.SetActive(false);
	}

	private void AnswerCheck()
	{
		// This is an exact string match against the product's decimal text, so "56" passes but "
		// 56" or "056" fails.
		if (this.m_InputAnswer.GetText() == this.answer.ToString())
		{
			this.Success();
		}
		else
		{
			this.Failure();
		}
	}

	private void Success()
	{
		this.m_HasSucceeded = true;
		// The next dialog is opened only inside the callback passed to CloseDialog. m_NextPanel is
		// cleared afterwards so a later success does not open it again.
		UIController.CloseDialog(base.name, delegate
		{
			if (this.m_NextPanel != null)
			{
				switch (this.m_NextPanel.name)
				{
				case "DialogAddRuby":
					Native.TrackPageView("/InputParentalGateSccess/Ruby");
					// The page view is always tracked, but the server log is skipped while
					// IsStartBoot returns true.
					if (!GameController.IsStartBoot())
					{
						WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7, 0, 0, "/InputParentalGateSccess/Ruby", null) + "]");
					}
					{
						// Reuses the existing AddRubyDialog object and plays its open animation
						// instead of going through OpenDialog.
						AddRubyDialog dialog = UIController.GetDialog<AddRubyDialog>("DialogAddRuby");
						if (dialog != null)
						{
							dialog.gameObject.SetActive(true);
							dialog.PlayOpenAnimation("OpenDialog", dialog);
						}
						break;
					}
				case "DialogConfig":
					Native.TrackPageView("/InputParentalGateSccess/Config");
					if (!GameController.IsStartBoot())
					{
						WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7, 0, 0, "/InputParentalGateSccess/Config", null) + "]");
					}
					UIController.OpenDialog("DialogConfig", null);
					break;
				case "DialogConnectMethodSelect":
					UIController.OpenDialog("DialogConnectMethodSelect", null);
					break;
				}
				this.m_NextPanel = null;
			}
		});
	}

	private void Failure()
	{
		// The incorrect message replaces the second title line. The input is cleared and a new
		// question is drawn, so the next try is against different factors.
		this.m_IncorrectText.gameObject.SetActive(true);
		this.m_Title2Text.gameObject.SetActive(false);
		this.m_InputAnswer.Clear();
		this.CreateQuestion();
		this.QuestionTextSet();
		// Unlike the success path, the failure is sent to the server log with no IsStartBoot
		// check.
		Native.TrackPageView("/InputParentalGateFailure");
		WebRequest.sInstance.sendLogData("[" + LogController.GenerateLogDataJson(7, 0, 0, "/InputParentalGateFailure", null) + "]");
	}

	public override bool IsMoneyEnable()
	{
		return false;
	}
}
