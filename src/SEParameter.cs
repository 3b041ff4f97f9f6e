using System.IO;
using UnityEngine;

/// <summary>
/// Where a sound effect's clip comes from; AssetBundleSEParameter loads it from a downloaded bundle.
/// </summary>
public class SEParameter : ScriptableObject
{
	/// <summary>
	/// Length of the stand-in clip of a sound that is not here.
	/// </summary>
	const float STAND_IN_LENGTH = 1f;

	/// <summary>
	/// The clip at the Resources path, or, as there are no sound files, a silent clip named after the
	/// file (a missing sound is silent, not an error).
	/// </summary>
	public virtual AudioClip GetClip(string path)
	{
		AudioClip clip = Resources.Load<AudioClip>(path);
		if (clip != null)
		{
			return clip;
		}
		return new AudioClip(Path.GetFileName(path), STAND_IN_LENGTH);
	}
}
