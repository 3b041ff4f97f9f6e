using UnityEngine;

/// <summary>
/// Animates the cook button of the processing facility UI (while a recipe can be cooked).
/// </summary>
public class CookButtonAnimationManager : MonoBehaviour
{
	public static CookButtonAnimationManager sInstance;

	public bool m_IsAnimating;

	void Awake()
	{
		sInstance = this;
	}

	public void StartAnimate()
	{
		m_IsAnimating = true;
		Animation anim = GetComponent<Animation>();
		if (anim != null && anim.clip != null) anim.Play();
	}

	public void StopAnimate()
	{
		m_IsAnimating = false;
		Animation anim = GetComponent<Animation>();
		if (anim != null) anim.Stop();
		transform.localScale = Vector3.one;
	}
}
