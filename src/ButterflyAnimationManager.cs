using UnityEngine;

/// <summary>
/// A butterfly on the field; it reacts when tapped.
/// </summary>
public class ButterflyAnimationManager : MonoBehaviour
{
	public void TouchAnimal()
	{
		throw new System.NotImplementedException();
	}
}
