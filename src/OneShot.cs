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
		foreach (ParticleEmitter emitter in GetComponentsInChildren<ParticleEmitter>(true))
		{
			emitter.emit = true;
		}
		Animation anime = GetComponent<Animation>();
		if (anime != null && anime.clip != null)
		{
			anime.Play();
		}
		Destroy(gameObject, lifeTime);
	}
}
