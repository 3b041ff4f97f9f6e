using UnityEngine;

/// <summary>
/// The fishing event signboard.
/// </summary>
public class SignboardController : MonoBehaviour
{
	/// <summary>
	/// The sparkle of the board.
	/// </summary>
	public GameObject m_Particle;

	public void SetEnabledAllChildren(bool enabled)
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(enabled);
		}
	}

	public void SetEnabledParticle(bool enabled)
	{
		if (m_Particle != null)
		{
			m_Particle.SetActive(enabled);
		}
	}
}
