using UnityEngine;

/// <summary>
/// The fishing event signboard.
/// </summary>
public class SignboardController : MonoBehaviour
{
	public void SetEnabledAllChildren(bool enabled)
	{
		throw new System.NotImplementedException();
	}

	public void SetEnabledParticle(bool enabled)
	{
		throw new System.NotImplementedException();
	}
}
