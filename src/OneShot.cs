using UnityEngine;

/// <summary>
/// A particle effect that plays once and removes itself.
/// </summary>
public class OneShot : MonoBehaviour
{
	/// <summary>
	/// Plays the effect and removes it after lifeTime seconds.
	/// </summary>
	public void SetOneShot(float lifeTime)
	{
		throw new System.NotImplementedException();
	}
}
