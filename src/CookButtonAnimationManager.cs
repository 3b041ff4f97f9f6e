using UnityEngine;

/// <summary>
/// Animates the cook button of the processing facility UI.
/// </summary>
public class CookButtonAnimationManager : MonoBehaviour
{
	public static CookButtonAnimationManager sInstance;

	public void StartAnimate()
	{
		throw new System.NotImplementedException();
	}

	public void StopAnimate()
	{
		throw new System.NotImplementedException();
	}
}
