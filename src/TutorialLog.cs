using UnityEngine;

/// <summary>
/// Logs the start and end of each tutorial.
/// </summary>
public class TutorialLog
{
	public static void StartTutorial(string name)
	{
		Debug.Log("Tutorial: start " + name);
	}

	public static void EndTutorial(string name)
	{
		Debug.Log("Tutorial: end " + name);
	}
}
