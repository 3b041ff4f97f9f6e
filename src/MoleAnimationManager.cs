using UnityEngine;

/// <summary>
/// A mole that came up on a map cell; something built on the cell removes it (MapController.RemoveMole).
/// </summary>
public class MoleAnimationManager : MonoBehaviour
{
	public int m_MapId;

	void Start()
	{
		if (AnimalController.sInstance != null && !AnimalController.sInstance.m_MoleBox.Contains(transform))
		{
			AnimalController.sInstance.m_MoleBox.Add(transform);
		}
	}
}
