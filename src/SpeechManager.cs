using UnityEngine;

/// <summary>
/// Shows the speech of a character.
/// </summary>
public class SpeechManager : MonoBehaviour
{
	/// <summary>
	/// Set while a speech is shown; touch stays off meanwhile.
	/// </summary>
	public static bool m_SpeechingFlag = false;
}
