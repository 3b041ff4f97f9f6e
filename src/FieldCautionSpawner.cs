using UnityEngine;

/// <summary>
/// A field object that shows a caution text when tapped (m_CautionKey of GameString). A tap on it
/// is not a field object tap.
/// </summary>
public class FieldCautionSpawner : MonoBehaviour
{
	public string m_CautionKey = "FIELDCAUTION2";
	/// <summary>
	/// Icons shown with the text (-1: none).
	/// </summary>
	public int m_IconCount = -1;

	/// <summary>
	/// Shows the caution over the object.
	/// </summary>
	public void Spawn()
	{
		TouchController.sInstance.CreateFieldCaution(transform, GameString.GetString(m_CautionKey), Color.black, m_IconCount);
	}
}
