using System.Collections.Generic;

/// <summary>
/// Save form of the quiz: the questions waiting.
/// </summary>
[System.Serializable]
public class QuizModel
{
	public List<QuizModel.QuestionDefine> DefList;

	/// <summary>
	/// A question to come: its difficulty and when it is asked. QuizController sorts them by that time.
	/// </summary>
	[System.Serializable]
	public class QuestionDefine : System.IComparable<QuestionDefine>
	{
		public string Difficulty;
		public long NextQuestionTime;

		public int CompareTo(QuestionDefine other)
		{
			return NextQuestionTime.CompareTo(other.NextQuestionTime);
		}
	}
}
