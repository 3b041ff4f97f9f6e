/// <summary>
/// Kind of quiz question. QuizPanel numbers the question texts QUIZ1, QUIZ2, ... from Name on.
/// </summary>
public enum QuizType
{
	Name,
}
