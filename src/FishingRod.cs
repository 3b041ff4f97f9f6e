using UnityEngine;

/// <summary>
/// The rod in the fishing cat's paws and how much it bends.
/// </summary>
public class FishingRod : MonoBehaviour
{
	/// <summary>
	/// What the bend follows.
	/// </summary>
	public enum MODE
	{
		Fixed,
		SyncLineLength,
		SyncTransform,
		SyncObjectAnimation,
	}

	public MODE Mode;
	/// <summary>
	/// Bend used in Fixed mode.
	/// </summary>
	public float FixedBend;

	/// <summary>
	/// The bend now.
	/// </summary>
	public float GetBend()
	{
		throw new System.NotImplementedException();
	}
}
