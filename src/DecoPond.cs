using UnityEngine;

/// <summary>
/// A pond decoration: ripples spread when it is tapped (the "Ripple" clip of its Ripple child).
/// </summary>
public class DecoPond : DecopartsManager
{
	public const string RIPPLE_CLIP = "Ripple";

	/// <summary>
	/// The ripple drawn on the water (hidden between taps).
	/// </summary>
	[SerializeField]
	public GameObject m_Ripple;

	public void PlayRipple()
	{
		EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Ripple, -1);
		if (m_Ripple == null)
		{
			return;
		}
		m_Ripple.SetActive(true);
		Animation anim = m_Ripple.GetComponent<Animation>();
		if (anim != null && anim[RIPPLE_CLIP] != null)
		{
			anim.Stop();
			anim.Play(RIPPLE_CLIP);
		}
	}
}
