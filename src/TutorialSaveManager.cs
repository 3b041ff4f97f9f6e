/// <summary>
/// Saves the progress of the tutorials.
/// </summary>
public class TutorialSaveManager
{
	/// <summary>
	/// Saves the step reached in the tutorial line lineName.
	/// </summary>
	public static void SetCurrentTutorialSubState(string lineName, int progress)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Saves that the player's shop has been opened.
	/// </summary>
	public static void SetShopOpenData()
	{
		throw new System.NotImplementedException();
	}
}
