/*
 * Schedules quizzes onto idle quiz windows. Each enabled difficulty has one QuestionDefine, which
 * waits in waitDefs until its NextQuestionTime and then moves to questioningDefs while a window
 * shows its question. Release returns it to waitDefs with a new time. Windows enter two static
 * sets, activeWindows (free) and questioningWindows (busy), and the _SetQuestion coroutine polls
 * them once a second. Nothing is handed out until LoadSaveData has supplied saveData, and
 * GetSaveData writes both definition lists back into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuizController : MonoBehaviour
{
	//===================================================================================

	private static HashSet<QuizWindow> activeWindows    = new HashSet<QuizWindow>();
	private static HashSet<QuizWindow> questioningWindows = new HashSet<QuizWindow>();

	[SerializeField] private QuizPanel quizPanel;
	[SerializeField] private QuizList  quizList;
	[SerializeField] private QuizDefine quizDefine;

	//===============================================================================
	// Public.
	//===============================================================================

	private static QuizController sInstance = null;

	private bool initialized = false;

	/// <summary>
	/// Intervals use Random.Range(int, int), whose upper bound is exclusive, so the defaults give 5
	/// to 19 seconds.
	/// </summary>
	[SerializeField] private int minIntervalSecond = 5;  //最短のクイズ間隔.
	[SerializeField] private int maxIntervalSecond = 20; //最長のクイズ間隔.

	//--------------------------------------------------------

	//MEMO : サブスレッドから呼ばれることを想定したデータは、用意せず、ここに定義する.
	private List<QuizModel.QuestionDefine> waitDefs            = new List<QuizModel.QuestionDefine>();
	private Dictionary<string, QuizModel.QuestionDefine> questioningDefs = new Dictionary<string, QuizModel.QuestionDefine>(); //解答していない間はバックアップしておく.

	//--------------------------------------------------------

	private Dictionary<string, QuizDefine.Param> difficulty2param = new Dictionary<string, QuizDefine.Param>();
	private Dictionary<string, int> unlockQuestionsTable = new Dictionary<string, int>();

	//--------------------------------------------------------

	private static QuizModel saveData = null;

	//===============================================================================
	// MonoBehaviour.
	//===============================================================================

	private void Awake()
	{
		sInstance = this;
		QuizPanel.sInstance = quizPanel;
	}

	private void Start()
	{
		StartCoroutine(_SetQuestion());
	}

	//===============================================================================
	// 内部関数群.
	//===============================================================================

	#region -- Set up -- 

	private int _CountUnlockQuestion(int level, QuizList.Quiz[] questions)
	{
		// This is an upper-bound binary search that returns how many questions have UnlockLevel at
		// or below level, so questions must be sorted by UnlockLevel in ascending order. For
		// example, with levels [1,1,3,5] and level 3, the first step gives first=3 and count=1,
		// then middle 3 fails, giving 3.
		int count = questions.Length;
		int first = 0;
		while (0 < count)
		{
			int halfCount = count >> 1;
			int middle = first + halfCount;
			if (level < questions[middle].UnlockLevel)
			{
				count = halfCount;
			}
			else
			{
				first = middle + 1;
				count = count - halfCount - 1;
			}
		}
		return first;
	}

	private QuizList.Quiz[] _GetAllQuestions(string difficulty)
	{
		// Array.BinarySearch needs Difficulty sorted by the default string comparer and kept
		// parallel to QuizSetEachDifficulty. A name that isn't found gives a negative index, and
		// the indexing throws.
		return quizList.QuizSetEachDifficulty[Array.BinarySearch(quizList.Difficulty, difficulty)].Quizzes;
	}

	#endregion

	/// <summary>
	/// Rebuilds the enabled difficulties for the current level, then makes waitDefs hold exactly
	/// one pending entry per enabled difficulty that is not being asked.
	/// </summary>
	private void _UpdateQuizDefine()
	{
		int level = PlayerController.GetLevel();

		difficulty2param.Clear();
		foreach (var param in quizDefine.Params)
		{
			if (level < param.StartLevel ||
				param.StopLevel <= level)
				continue;

			var allQuestions = _GetAllQuestions(param.Difficulty);
			int count = _CountUnlockQuestion(level, allQuestions);
			if (count == 0)
				continue;

			// The count is stored on the shared Param object, and _GetQuestion uses it as the
			// exclusive upper bound for its random pick.
			param.UnlockQuestionCount = count;

			difficulty2param.Add(param.Difficulty, param);
		}

		{
			//既に存在するdifficultyを集める.
			HashSet<string> existing = new HashSet<string>(questioningDefs.Keys);
			// Drops waiting entries whose difficulty is no longer enabled. The index only advances
			// when nothing is removed, so no entry is skipped. Entries currently being asked stay
			// in questioningDefs.
			for (int i = 0; i < waitDefs.Count();)
			{
				string difficulty = waitDefs[i].Difficulty;
				if (!difficulty2param.ContainsKey(difficulty))
				{
					waitDefs.RemoveAt(i);
					continue;
				}
				existing.Add(difficulty);
				++i;
			}

			//存在しないdifficultyを追加する.
			foreach (var difficulty in difficulty2param)
			{
				if (existing.Contains(difficulty.Key))
					continue;

				QuizModel.QuestionDefine newDef = new QuizModel.QuestionDefine();
				newDef.Difficulty = difficulty.Key;
				// A newly enabled difficulty gets the same short random delay that a cancelled
				// question gets.
				newDef.NextQuestionTime = GameController.GetAfterTime(UnityEngine.Random.Range(minIntervalSecond, maxIntervalSecond));
				waitDefs.Add(newDef);
			}

			//並び替える.
			waitDefs.Sort();
		}
	}

	//===========================================================

	private void OnDestroy()
	{
		sInstance = null;
	}

	//===========================================================


	//メッソドに呼ばれているのでプライベートにしない.
	public void Release(QuizWindow window, Answer result)
	{
		string difficuly = window.QuizDifficuly;

		//ウィンドウが問題を管理する必要が無くなったので、システムからウィンドウを削除.
		questioningWindows.Remove(window);
		// The window returns to the free set before any early return, so it can take a new
		// question even when no definition is found.
		activeWindows.Add(window);

		//問題中だったdifficultyから、挑戦開始時間を抽出.昔のバージョンからプレイしていたデータは存在しない可能性があるためエラーチェック.
		QuizModel.QuestionDefine def;
		if (!questioningDefs.TryGetValue(difficuly, out def))
			return;
		//終了したので問題中から削除.
		questioningDefs.Remove(difficuly);

		//挑戦開始時間からnextに戻るまでに必要な時間を挑戦時間と合わせて考えて、出題時間を決定する.
		QuizDefine.Param param;
		// If the difficulty was disabled while being asked, the definition is dropped here.
		// _UpdateQuizDefine creates a fresh one if the difficulty becomes enabled again.
		if (!difficulty2param.TryGetValue(difficuly, out param))
			return;

		long beforeOutputTime = 0L;
		switch (result)
		{
			case Answer.Correct:
			case Answer.Incorrect:
				// Freq is in minutes, so a Freq of 3 schedules the next question 180 seconds
				// later. An answer, right or wrong, waits the full frequency, while Cancel uses
				// the short random delay.
				beforeOutputTime = GameController.GetAfterTime(param.Freq*60L);
				break;
			case Answer.Cancel:
				beforeOutputTime = GameController.GetAfterTime(UnityEngine.Random.Range(minIntervalSecond, maxIntervalSecond));
				break;
		}
		def.NextQuestionTime = beforeOutputTime;

		//決定した時間をもとに単語帳に登録.
		waitDefs.Add(def);
		waitDefs.Sort();
	}

	public static void RegisterWindow(QuizWindow window)
	{
		activeWindows.Add(window);
	}
	public static void UnregisterWindow(QuizWindow window)
	{
		if (!activeWindows.Remove(window))
			questioningWindows.Remove(window);
	}

	//===========================================================

	private System.Collections.IEnumerator _SetQuestion()
	{
		// The first check runs half a second after Start, and the loop then polls once per second.
		yield return new WaitForSeconds(0.5f);

		for (;;)
		{
			while (0 < activeWindows.Count)
			{
				//問題の出現条件を満たしているかチェック.満たしていなかったら抽出しない..
				string difficuly;
				QuizList.Quiz question = _GetQuestion(out difficuly);
				if (question == null)
					break;

				//とりあえず出題可能中なものを抽出する.
				QuizWindow window = activeWindows.ElementAt(UnityEngine.Random.Range(0, activeWindows.Count));
				activeWindows.Remove(window);//アクティブリストから取りだしたので削除.

				//QuestionPanelに渡す情報を抽出.
				ItemList incentiveItem;
				int incentiveParam;
				_SetIncentive(difficuly, out incentiveItem, out incentiveParam);

				//ウィンドウの準備が終了した.
				window.SetQuestion(this, difficuly, question, incentiveItem, incentiveParam);
				//問題中リストに追加.
				questioningWindows.Add(window);
			}
			yield return new WaitForSeconds(1.0f);
		}
	}

	//今は仮.
	private void _SetIncentive(string difficuly, out ItemList item, out int incentiveParam)
	{
		// This lookup throws if the difficulty is not enabled, but _GetQuestion only returns
		// difficulties that it found in difficulty2param.
		QuizDefine.Param param = difficulty2param[difficuly];
		int rand = UnityEngine.Random.Range(0, param.TotalRatio);
		int ratioIndex = 0;

		//このループは最後の1個前までしか実行しない.
		for (ratioIndex = 0; ratioIndex < param.Ratio.Length-1; ++ratioIndex)
		{
			//当たったら抜ける.
			if (rand < param.Ratio[ratioIndex])
				break;
		}
		//明示的なプレゼントが無かったら穀物を送る.
		item = ItemList.WHEAT;
		incentiveParam = 0;
	}



	private QuizList.Quiz _GetQuestion(out string difficuly)
	{
		difficuly = null;
		if (!_IfInitialize())
			return null;

		//時間を超えているかチェック.
		long nowTime = GameController.GetNowTime();
		// Only the head of the sorted waitDefs is checked. If it is not due, this call asks
		// nothing, even if a later entry is due.
		if (waitDefs.Count <= 0 || nowTime < waitDefs[0].NextQuestionTime)
		{
			return null;
		}

		//アリなら削除して出題する
		QuizModel.QuestionDefine question = waitDefs[0];
		waitDefs.RemoveAt(0);

		//抽出したdifficultyが利用可能にしているかチェック.
		QuizDefine.Param quizParam;
		// A head entry whose difficulty is disabled is removed without being re-queued, and the
		// null result ends this round of dispatching.
		if (!difficulty2param.TryGetValue(question.Difficulty, out quizParam))
		{
			return null;
		}
		//そのlevelで使える問題が見つからなかったら出題できないので、中止.
		if (quizParam.UnlockQuestionCount == 0)
		{
			return null;
		}
		//問題中にすることを決定.
		questioningDefs.Add(question.Difficulty, question);
		difficuly = question.Difficulty;

		//難易度ごとの問題配列から、挑戦中の問題を取得、出題.
		QuizList.Quiz[] quizSet = _GetAllQuestions(question.Difficulty);
		// The pick is limited to the first UnlockQuestionCount questions, which are the ones
		// unlocked at the current level.
		return (quizSet[UnityEngine.Random.Range(0, quizParam.UnlockQuestionCount)]);
	}


	//===============================================================================

	public enum Answer
	{
		Correct,
		Incorrect,
		Cancel,
	}

	//===============================================================================

	public static void OnLevelUp()
	{
		if (sInstance == null)
			return;

		// Does nothing while no controller exists.
		sInstance._UpdateQuizDefine();
	}

	public static QuizModel GetDefaultSaveData()
	{
		QuizModel model = new QuizModel();
		model.DefList = new List<QuizModel.QuestionDefine>();
		return model;
	}

	public static QuizModel GetSaveData()
	{
		//起動していなかったら起動前データ.
		if (sInstance == null)
		{
			if (saveData != null)
			{
				return saveData;
			}
			return GetDefaultSaveData();
		}

		// Both waiting and in-progress definitions are saved, so a question still on screen comes
		// back as a waiting entry after a reload.
		List<QuizModel.QuestionDefine> list = new List<QuizModel.QuestionDefine>();
		list.AddRange(sInstance.waitDefs);
		list.AddRange(sInstance.questioningDefs.Values);
		saveData.DefList = list;

		return saveData;
	}

	public static void LoadSaveData(QuizModel data)
	{
		if (data == null)
			data = GetDefaultSaveData();

		saveData = data;
	}

	//===============================================================================

	private bool _IfInitialize()
	{
		if (initialized)
			return true;

		if (saveData == null)
			return false;

		//データ読み込み
		waitDefs = new List<QuizModel.QuestionDefine>(saveData.DefList);
		waitDefs.Sort();

		_UpdateQuizDefine();

		initialized = true;
		return true;
	}

}
