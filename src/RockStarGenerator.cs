using UnityEngine;

/// <summary>
/// The sparkle of star-rock light on the goddess statue; it shines only while the component is
/// enabled (the statue's cell is open).
/// </summary>
public class RockStarGenerator : MonoBehaviour
{
	/// <summary>
	/// The sparkle (a child object).
	/// </summary>
	public GameObject m_Sparkle;

	void OnEnable()
	{
		if (m_Sparkle != null)
		{
			m_Sparkle.SetActive(true);
		}
	}

	void OnDisable()
	{
		if (m_Sparkle != null)
		{
			m_Sparkle.SetActive(false);
		}
	}
}
