using UnityEngine;

/// <summary>
/// Restarts an animation clip of a building from its start.
/// </summary>
public class ReStartAnimation : MonoBehaviour
{
	public void PreStart(string clipName)
	{
		throw new System.NotImplementedException();
	}
}
