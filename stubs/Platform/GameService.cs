// Stand-in for the phone's game service (achievements, sign-in): it never signs in; it keeps each achievement's
// progress and answers a report as the phone's service does, to the game's AchievementController (id, status, percent).
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameService : MonoBehaviour
{
	/// The service's answer status of a report that it took.
	const int STATUS_OK = 0;

	/// Progress of each achievement id as the service keeps it (it never goes down).
	readonly Dictionary<string, int> m_Percents = new Dictionary<string, int>();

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
		int kept;
		m_Percents.TryGetValue(achievementId, out kept);
		m_Percents[achievementId] = Math.Max(kept, percent);
		Debug.Log("[GameService] ReportAchievement: " + achievementId + " " + m_Percents[achievementId] + "%");
		if (callback != null)
		{
			callback(true);
		}
		if (AchievementController.sInstance != null)
		{
			AchievementController.sInstance.OnReportAchievement(achievementId, STATUS_OK, m_Percents[achievementId]);
		}
	}

	public void ShowAchievements()
	{
		Debug.Log("[GameService] ShowAchievements: not signed in");
	}
}
