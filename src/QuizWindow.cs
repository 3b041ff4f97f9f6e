/*
 * A world object that can carry one quiz. It joins QuizController's free windows while enabled,
 * and SetQuestion shows its balloon and enables its collider, so a tap through CheckTap opens
 * QuizPanel with that quiz.
 */
using UnityEngine;


public class QuizWindow : MonoBehaviour
{
	[SerializeField] private GameObject balloon;
	[SerializeField] private new Collider collider;

	private QuizController controller;

	public string QuizDifficuly
	{
		get; 
		private set;
	}

	private QuizList.Quiz	quiz;

	private ItemList incentiveItem;
	private int incentiveParam;
	
	private void Awake()
	{
		balloon.SetActive(false);
		collider.enabled = false;
	}

	public static void CheckTap(GameObject obj)
	{
		QuizWindow window = obj.GetComponent<QuizWindow>();
		if(window)
			window._Tap();
	}

	private void _Tap()
	{
		QuizPanel.SetQuiz(this, quiz, incentiveItem, incentiveParam);
		UIController.OpenDialog("QuizPanel");
	}

	public void SetQuestion(QuizController controller,string difficuly, QuizList.Quiz quiz, ItemList  incentive, int incentiveParam)
	{
		this.quiz = quiz;
		this.controller = controller;
		QuizDifficuly = difficuly;
		incentiveItem = incentive;
		this.incentiveParam = incentiveParam;
		_OpenBalloon();
	}
	
	/// <summary>
	/// 出現.
	/// </summary>
	private void _OpenBalloon()
	{
		collider.enabled = true;
		balloon.SetActive(true);
	}

	/// <summary>
	/// 答え.
	/// </summary>
	public void Answer(QuizController.Answer answer)
	{
		controller.Release(this, answer);
		// Clearing quiz marks the window as answered, so OnDisable does not release it a second
		// time.
		quiz = null;
	}

	/// <summary>
	/// 回答前に離れたとき.
	/// </summary>
	public void CloseBalloon()
	{
		collider.enabled = false;
		balloon.SetActive(false);
	}

	#region MonoBehaviour functions

	private void OnEnable()
	{
		QuizController.RegisterWindow(this);
	}

	private void OnDisable()
	{
		// Being disabled with an unanswered quiz releases it as Cancel, so its difficulty is
		// rescheduled with the short random delay.
		if (quiz != null)
		{
			controller.Release(this, QuizController.Answer.Cancel);
		}
		QuizController.UnregisterWindow(this);
	}
	#endregion

}
