using UnityEngine;

/// <summary>
/// The fishing point on the pier.
/// </summary>
public class FishingPoint : MonoBehaviour
{
	/// <summary>
	/// True while a fishing is under way.
	/// </summary>
	public static bool IsActive;

	public void Initialize()
	{
		throw new System.NotImplementedException();
	}
}
