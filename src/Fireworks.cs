using UnityEngine;

/// <summary>
/// A fireworks decoration: its children are the bursts, each with a looping animation.
/// </summary>
public class Fireworks : DecopartsManager
{
	/// <summary>
	/// True when shown as in the shop's preview (the bursts go on without the island's night).
	/// </summary>
	public bool m_ReviewMode;

	/// <summary>
	/// Shows the fireworks as in the shop's preview of a decoration.
	/// </summary>
	public void SetReviewMode()
	{
		m_ReviewMode = true;
		foreach (Animation anim in GetComponentsInChildren<Animation>(true))
		{
			anim.gameObject.SetActive(true);
			anim.wrapMode = WrapMode.Loop;
			anim.Play();
		}
	}
}
