/// <summary>
/// Logs the start and end of each tutorial.
/// </summary>
public class TutorialLog
{
	public static void StartTutorial(string name)
	{
		throw new System.NotImplementedException();
	}

	public static void EndTutorial(string name)
	{
		throw new System.NotImplementedException();
	}
}
