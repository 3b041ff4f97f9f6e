/*
 * Dialog that shows one quiz handed over by a tapped QuizWindow. SetQuiz fills the answer buttons
 * and the question text. A button press reports the answer through the window to QuizController
 * and switches to the correct or incorrect page, which Opened applies when the page differs from
 * the last one shown. Closing hides the window's balloon and deactivates the panel.
 */
using UnityEngine;
using System;

public class QuizPanel : DialogBase
{
	//===============================================================================

	public static QuizPanel sInstance;

	[SerializeField] private ItemIconSprite  QuestionItem;
	[SerializeField] private TextMeshHelper  QuestionText;
	[SerializeField] private QuizSelectButton[] SelectButton4;
	[SerializeField] private TextMeshHelper  CorrectText;
	[SerializeField] private TextMeshHelper  IncentiveItemText;

	//ページ管理
	[SerializeField] private GameObject questionPage;
	[SerializeField] private GameObject correctPage;
	[SerializeField] private GameObject incorrectPage;
	[SerializeField] private GameObject incentivePage;
	[SerializeField] private GameObject nextButton;


	//===============================================================================

	enum Page
	{
		None,
		Question,   //問題.
		Correct,    //正解.
		Incorrect,  //不正解.
		Incentive,  //お祝い.
	}

	private Page currentPage = Page.Question;
	private Page beforePage;

	private QuizWindow window;

	[SerializeField] private ItemList incentiveItem;
	[SerializeField] private int incentiveParam = 0;

	//===============================================================================

	private void Awake()
	{
		sInstance = this;
	}

	protected override void StartOpen()
	{
		currentPage = Page.Question;
		_SetPageUI(Page.Question);
	}

	/// <summary>
	/// Hides the balloon and the panel (its full-screen Bg would take the island's taps); an answered window has already
	/// been released in _Select.
	/// </summary>
	protected override void FinishClose()
	{
		window.CloseBalloon();
		window = null;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// ページに応じて表示.
	/// </summary>
	private void _SetPageUI(Page page)
	{
		bool question = false;
		bool correct = false;
		bool incorrect = false;
		bool incentive = false;
		bool next = false;

		switch (page)
		{
			case Page.Question:
				question = true;
				break;
			case Page.Correct:
				correct = true;
				break;
			case Page.Incorrect:
				incorrect = true;
				next = true;
				break;
			case Page.Incentive:
				IncentiveItemText.SetTextByKeyString(incentiveItem.ToString(), true);
				incentive = true;
				next = true;
				break;
		}

		questionPage.SetActive(question);
		correctPage.SetActive(correct);
		incorrectPage.SetActive(incorrect);
		incentivePage.SetActive(incentive);
		nextButton.SetActive(next);
	}

	protected override void Opened()
	{
		// Page objects are toggled only when the page changes, not on every Opened call.
		if (currentPage != beforePage)
		{
			//ページを切り替えたら出す.
			_SetPageUI(currentPage);
			beforePage = currentPage;
		}

		CheckTouch();
	}
		
	public static void SetQuiz(QuizWindow window, QuizList.Quiz quiz, ItemList incentiveItem, int incentiveParam)
	{
		if (sInstance == null)
			return;
		sInstance._SetQuiz(window, quiz, incentiveItem, incentiveParam);
	}

	private void _SetQuiz(QuizWindow window, QuizList.Quiz quiz, ItemList incentiveItem, int incentiveParam)
	{
		this.window = window;
		this.incentiveItem = incentiveItem;
		this.incentiveParam = incentiveParam;

		//クイズパネルに必要な見た目に関するデータ作成.
		ItemList[] selects = new ItemList[SelectButton4.Length];
		// The answer goes in slot 0, and the other slots get distinct random mistakes. The loop
		// ends only once enough distinct values are found, so Mistakes needs at least one fewer
		// distinct item than there are buttons, none of them equal to Answer.
		selects[0] = quiz.Answer;
		for (int i = 1; i < selects.Length;)
		{
			ItemList randomSelect = quiz.Mistakes[UnityEngine.Random.Range(0, quiz.Mistakes.Length)];

			//既に出た文字を弾く.
			bool duplicated = false;
			for (int comp = 0; comp < i; ++comp)
			{
				if (selects[comp] == randomSelect)
				{
					duplicated = true;
					break;
				}
			}
			if (duplicated)
				continue;

			selects[i] = randomSelect;
			++i;
		}

		//シャッフル.
		for (int i = 0; i < (selects.Length-1); ++i)
		{
			// This is a Fisher–Yates shuffle: because the upper bound is exclusive, each slot
			// swaps with itself or a later slot.
			int rnd = UnityEngine.Random.Range(i, selects.Length);
			ItemList temp = selects[i];
			selects[i] = selects[rnd];
			selects[rnd] = temp;
		}

		//見た目を設定.
		for (int i = 0; i < SelectButton4.Length; ++i)
		{
			// Each button is marked by comparing its item with Answer, so the shuffled position
			// doesn't matter.
			SelectButton4[i].SetParam(selects[i] == quiz.Answer ? QuizController.Answer.Correct : QuizController.Answer.Incorrect, selects[i]);
		}

		//問題要素を入れる.
		QuestionItem.SetSprite(quiz.Question);
		QuestionText.text = _CreateQuestionText(quiz);
	}

	private string _CreateQuestionText(QuizList.Quiz quiz)
	{
		// The text key is counted from QuizType.Name, so Name gives QUIZ1 and the next value gives
		// QUIZ2. The question item's key with _r appended fills that template's first placeholder.
		int normaliztionNumber = (int)quiz.Type - (int)QuizType.Name + 1;
		string textHeadKey = "QUIZ" + normaliztionNumber;
		string questionKey = quiz.Question.ToString() + "_r";

		return string.Format(
				GameString.GetString(textHeadKey),
				GameString.GetStringInSentence(questionKey)
			);
	}

	//===============================================================================
	// 入力.
	//===============================================================================

	private void _Select(QuizSelectButton button)
	{
		// The window reports to QuizController before the page changes, so the question is already
		// settled if the panel closes right after.
		window.Answer(button.Answer);
		if (button.Answer == QuizController.Answer.Correct)
		{
			SoundManager.GetInstance().Play(SoundManager.SE.QuizCorrect);
			currentPage = Page.Correct;
		}
		else
		{
			SoundManager.GetInstance().Play(SoundManager.SE.QuizUncorrect);
			currentPage = Page.Incorrect;
		}
	}

	//===============================================================================

	public override void ButtonReleased(ButtonManager iButton)
	{
		// Any button whose name begins with Select counts as an answer choice.
		if (iButton.name.IndexOf("Select") == 0)
		{
			_Select(iButton.GetComponent<QuizSelectButton>());
			return;
		}

		switch (iButton.name)
		{
			case "Bg":
				// The background closes the panel only after an answer, so taps on it are ignored
				// on the question page.
				if (currentPage != Page.Question)
				{
					//連打しても良い用に.
					UIController.CloseDialog("QuizPanel");
				}
				break;
			case "Next":
				break;
			case "CloseButton":
				// CloseButton also works before an answer; the window is then not released and
				// keeps its quiz.
				UIController.CloseDialog("QuizPanel");
				break;
		}

	}

	//===============================================================================
	// 有料通貨、食材売却防止.
	//===============================================================================

	public override bool IsMoneyEnable()
	{
		return false;
	}

}
