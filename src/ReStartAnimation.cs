using UnityEngine;

/// <summary>
/// Restarts an animation clip of a building from its start, with the sprite animations of its
/// parts.
/// </summary>
public class ReStartAnimation : MonoBehaviour
{
	public void PreStart(string clipName)
	{
		Animation anime = GetComponent<Animation>();
		if (anime != null && anime[clipName] != null)
		{
			anime[clipName].time = 0f;
		}
		foreach (exSpriteAnimation part in GetComponentsInChildren<exSpriteAnimation>())
		{
			if (part.IsPlaying())
			{
				part.Stop();
			}
		}
	}
}
