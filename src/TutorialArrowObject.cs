using UnityEngine;

/// <summary>
/// A tutorial arrow (one on the UI, one on the field).
/// </summary>
public class TutorialArrowObject
{
	/// <summary>
	/// False while an effect plays: arrows are hidden and targets do not pulse.
	/// </summary>
	public static bool Show = true;

	public GameObject arrow;
}
