using UnityEngine;

/// <summary>
/// The cover shown over a facility or amusement building while it is being built; it shakes under
/// the builder cat's hammer.
/// </summary>
public class BuildingCoverAnimationManager : MonoBehaviour
{
	public string m_ClipName = "BuildingCover";

	/// <summary>
	/// Plays the cover animation on every child of root.
	/// </summary>
	public void AnimateChildren(Transform root)
	{
		foreach (Transform child in root)
		{
			Animation anime = child.GetComponent<Animation>();
			if (anime != null && anime[m_ClipName] != null)
			{
				anime.Stop();
				anime.Play(m_ClipName);
			}
		}
	}
}
