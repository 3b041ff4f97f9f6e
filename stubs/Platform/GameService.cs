// Stand-in for the phone's game service (achievements, sign-in): it never signs in; reports are logged and answered false.
using System;
using UnityEngine;

public class GameService : MonoBehaviour
{
	public void AutoLogInGameService()
	{
		Debug.Log("[GameService] AutoLogInGameService: no game service here");
	}

	public bool IsAutoLoginEnable()
	{
		return false;
	}

	public bool IsUserAuthenticated()
	{
		return false;
	}

	public void ReportAchievement(string achievementId, int percent, Action<bool> callback)
	{
		Debug.Log("[GameService] ReportAchievement (not sent): " + achievementId + " " + percent + "%");
		if (callback != null)
		{
			callback(false);
		}
	}

	public void ShowAchievements()
	{
		Debug.Log("[GameService] ShowAchievements: not signed in");
	}
}
