using UnityEngine;

/// <summary>
/// Base of the quiz data tables (QuizList, QuizDefine).
/// </summary>
public class DataClassBase : ScriptableObject
{
}
