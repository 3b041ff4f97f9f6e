using UnityEngine;

/// <summary>
/// An animation shown in a tutorial: the black background behind speeches, or the object shown in
/// a tutorial dialog.
/// </summary>
public class TutorialAnimeBase : MonoBehaviour
{
	/// <summary>
	/// Plays animeName for tutorial.
	/// </summary>
	public void Play(TutorialBase tutorial, string animeName)
	{
		throw new System.NotImplementedException();
	}

	public void SetOpenAnima()
	{
		throw new System.NotImplementedException();
	}

	public void SetCloseAnima()
	{
		throw new System.NotImplementedException();
	}
}
