using UnityEngine;

/// <summary>
/// The UI shown while a fish is on the line, with the fight gauge.
/// </summary>
public class FishingFightUI : MonoBehaviour
{
	public static FishingFightUI sInstance;

	public void OpenUI()
	{
		throw new System.NotImplementedException();
	}

	public void CloseUI()
	{
		throw new System.NotImplementedException();
	}

	public void OpenFightGauge()
	{
		throw new System.NotImplementedException();
	}

	public void CloseFightGauge()
	{
		throw new System.NotImplementedException();
	}
}
