using UnityEngine;
using System.Collections;

/// <summary>
/// An animation shown in a tutorial: the black background behind speeches, or the object shown in
/// a tutorial dialog.
/// </summary>
public class TutorialAnimeBase : MonoBehaviour
{
	/// <summary>
	/// Plays animeName for tutorial; the dialog's close button shows when it has played.
	/// </summary>
	public void Play(TutorialBase tutorial, string animeName)
	{
		gameObject.SetActive(true);
		StartCoroutine(_Play(animeName));
	}

	IEnumerator _Play(string animeName)
	{
		Animation anime = GetComponent<Animation>();
		if (anime != null && anime[animeName] != null)
		{
			anime.Play(animeName);
			while (anime.IsPlaying(animeName))
			{
				yield return null;
			}
		}
		TutorialController.ActiveCloseButton();
	}

	public void SetOpenAnima()
	{
		gameObject.SetActive(true);
	}

	public void SetCloseAnima()
	{
		gameObject.SetActive(false);
	}
}
