using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Field animals that are not kept in a pen: moles in their boxes and butterflies.
/// </summary>
public class AnimalController : MonoBehaviour
{
	public static AnimalController sInstance;

	/// <summary>
	/// Parents of the moles on the field; each child carries a MoleAnimationManager.
	/// </summary>
	public List<Transform> m_MoleBox;

	/// <summary>
	/// Lets a butterfly appear on a friend's island and returns it.
	/// </summary>
	public ButterflyAnimationManager AppearButterflyInFriendIsland()
	{
		throw new System.NotImplementedException();
	}
}
