using UnityEngine;

/// <summary>
/// Saves the progress of the tutorials in the player's prefs (kept with the save data): the step
/// reached in each tutorial line, whether the line is done, and that the player's shop is open.
/// </summary>
public class TutorialSaveManager
{
	const string KEY_PROGRESS = "tutorial_progress_";
	const string KEY_END = "tutorial_end_";
	const string KEY_SHOP_OPEN = "tutorial_shop_open";

	/// <summary>
	/// Saves the step reached in the tutorial line lineName.
	/// </summary>
	public static void SetCurrentTutorialSubState(string lineName, int progress)
	{
		if (FriendIslandController.In())
		{
			return;
		}
		PlayerPrefs.SetInt(KEY_PROGRESS + lineName, progress);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The step saved for the line (0: not started).
	/// </summary>
	public static int GetCurrentTutorialSubState(string lineName)
	{
		return PlayerPrefs.GetInt(KEY_PROGRESS + lineName, 0);
	}

	public static void SetTutorialEnd(string lineName)
	{
		if (FriendIslandController.In())
		{
			return;
		}
		PlayerPrefs.SetInt(KEY_END + lineName, 1);
		PlayerPrefs.Save();
	}

	public static bool IsTutorialEnd(string lineName)
	{
		return PlayerPrefs.GetInt(KEY_END + lineName, 0) == 1;
	}

	/// <summary>
	/// Saves that the player's shop has been opened.
	/// </summary>
	public static void SetShopOpenData()
	{
		PlayerPrefs.SetInt(KEY_SHOP_OPEN, 1);
		PlayerPrefs.Save();
	}
}
