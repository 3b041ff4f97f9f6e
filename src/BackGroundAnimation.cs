using UnityEngine;

/// <summary>
/// Dims the screen behind an open dialog: the dim layer fades in with "BgOn" and out with "BgOff".
/// </summary>
public class BackGroundAnimation : MonoBehaviour
{
	public static BackGroundAnimation sInstance;

	/// <summary>
	/// The dim layer.
	/// </summary>
	public GameObject m_Bg;

	void Awake()
	{
		sInstance = this;
	}

	public void SetBg(bool isOn)
	{
		if (m_Bg != null)
		{
			m_Bg.SetActive(isOn);
		}
		Animation anime = GetComponent<Animation>();
		string clip = isOn ? "BgOn" : "BgOff";
		if (anime != null && anime[clip] != null)
		{
			anime.Play(clip);
		}
	}
}
