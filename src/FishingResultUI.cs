using UnityEngine;

/// <summary>
/// The result of a fishing (the fish caught).
/// </summary>
public class FishingResultUI : MonoBehaviour
{
	/// <summary>
	/// The instance while the result UI exists (null otherwise).
	/// </summary>
	public static FishingResultUI _sInstance;

	public static FishingResultUI sInstance
	{
		get { return _sInstance; }
	}

	public void CloseUI()
	{
		throw new System.NotImplementedException();
	}
}
