using UnityEngine;

/// <summary>
/// Plays a character's motions on its sprites, with its tools, accessories and shadow.
/// </summary>
public class CharacterAnimeManager : MonoBehaviour
{
	/// <summary>
	/// A call made at a time (seconds) into a motion.
	/// </summary>
	public class CALLBACK_INFO
	{
		public float time;
		public System.Action callback;

		public CALLBACK_INFO(float time_, System.Action callback_)
		{
			time = time_;
			callback = callback_;
		}
	}

	public GameObject shadow;

	public CharaAnime CurrentAnime { get; private set; }

	/// <summary>
	/// Plays a motion once, then calls onFinished.
	/// </summary>
	public void Play(CharaAnime anime, System.Action onFinished)
	{
		throw new System.NotImplementedException();
	}

	public void PlayLoop(CharaAnime anime, bool flip = true)
	{
		throw new System.NotImplementedException();
	}

	public float GetAnimeLength(CharaAnime anime)
	{
		throw new System.NotImplementedException();
	}

	public int GetFrameCount(CharaAnime anime)
	{
		throw new System.NotImplementedException();
	}

	public void SetFrame(CharaAnime anime, int frame)
	{
		throw new System.NotImplementedException();
	}

	public void SetActiveShadow(bool active)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Tints the named tool sprite of a motion.
	/// </summary>
	public void SetToolColor(CharaAnime anime, string toolName, Color color)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Makes the worn accessories follow the current motion.
	/// </summary>
	public void SyncAccessoryAnime(bool force)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Redraws the current frame for the current facing.
	/// </summary>
	public void UpdateImage()
	{
		throw new System.NotImplementedException();
	}
}
