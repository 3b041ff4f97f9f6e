using UnityEngine;

/// <summary>
/// The cover shown over a facility or amusement building while it is being built.
/// </summary>
public class BuildingCoverAnimationManager : MonoBehaviour
{
	/// <summary>
	/// Plays the cover animation on every child of root.
	/// </summary>
	public void AnimateChildren(Transform root)
	{
		throw new System.NotImplementedException();
	}
}
