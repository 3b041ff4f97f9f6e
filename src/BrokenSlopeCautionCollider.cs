/*
 * Picks the caution text and icon count by comparing the player's current level with an
 * inspector-set unlock level.
 */
using UnityEngine;

public class BrokenSlopeCautionCollider : MonoBehaviour {
	
	[SerializeField]
	private int m_UnlockLevel = 40;
	
	public string GetCautionText()
	{
		if(m_UnlockLevel <= PlayerController.sInstance.m_Level)
		{
			return GameString.GetString("FIELDCAUTION2", false, true);
		}
		else
		{
			return string.Format(GameString.GetString("FIELDCAUTION0", false, true), m_UnlockLevel);
		}
	}
	/// <summary>
	/// Uses the same level test as GetCautionText: -1 once the level is reached, 1 while it is
	/// still locked.
	/// </summary>
	public int GetCautionIconCount()
	{
		if(m_UnlockLevel <= PlayerController.sInstance.m_Level)
		{
			return -1;
		}
		else
		{
			return 1;
		}
	}
}
