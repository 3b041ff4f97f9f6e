using System.Collections.Generic;

/// <summary>
/// Save form of the achievements: a record per achievement key.
/// </summary>
[System.Serializable]
public class AchievementSaveData
{
	public Dictionary<string, AchievementSaveData.AchievementRecord> records = new Dictionary<string, AchievementSaveData.AchievementRecord>();

	/// <summary>
	/// c: the count reached; u: the reward has been claimed.
	/// </summary>
	[System.Serializable]
	public class AchievementRecord
	{
		public int c;
		public bool u;
	}
}
