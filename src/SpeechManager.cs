using UnityEngine;

/// <summary>
/// Shows the speech of a character: the object it sits on is the speech balloon, shown while it
/// is active.
/// </summary>
public class SpeechManager : MonoBehaviour
{
	/// <summary>
	/// Set while a speech is shown; touch stays off meanwhile.
	/// </summary>
	public static bool m_SpeechingFlag = false;

	static int sShowing;

	void OnEnable()
	{
		sShowing++;
		m_SpeechingFlag = true;
	}

	void OnDisable()
	{
		sShowing = Mathf.Max(0, sShowing - 1);
		m_SpeechingFlag = sShowing > 0;
	}
}
