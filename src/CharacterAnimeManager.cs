using UnityEngine;

/// <summary>
/// Plays a character's motions on its sprites, with its tools, accessories and shadow. A motion
/// runs over game time at FRAME_RATE frames a second; its length is its frame count (the table
/// below) over that rate. The body sprite (the exSprite of this object) shows the frame as
/// "motion[_back]_NN", mirrored when the character faces right, and the hammer tool ("hamme"
/// child) as "hammeNN" while hammering. The flip arguments of the callers ask for the image to
/// follow the facing, which it always does here.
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

	public const float FRAME_RATE = 10f;

	/// <summary>
	/// Frames of each motion, indexed by (int)CharaAnime.
	/// </summary>
	static readonly int[] sFrameCount =
	{
		1,									// None
		8, 8, 6, 3, 2, 8, 8, 8, 8, 6, 6,	// Wait Walk Run Turn FastTurn Glad GladMute GladMute2 Angry Surprise Touch
		3, 3, 2, 10, 5, 5,					// Jump1 Jump3 JumpWithScoop2 Tumble Tumble1 Tumble2
		4, 4, 4, 4, 4, 4, 8, 8, 4,			// Sit Sit2 Sitdown Sitdown2 Situp Situp2 SitShake SitSide_ShakeHand Crouch
		6, 8, 8, 6,							// SleepBegin Sleeping SleepingOpenEye SleepEnd
		6, 8, 8, 8, 12, 10, 4, 4, 8,		// Hammer FarmCare Kuwa PickaxeNoSE Watering Food TruckBegin TruckEnd TruckThrow
		10, 8, 6, 6, 12, 8, 10,				// FishingStart Fishing FishingCatching FishingCatch FishingSuccess FishingSuccessWait FishingFailed
		16, 16, 16, 8,						// CatPlay RainCoat Sing DrumNoTool
	};

	public GameObject shadow;

	public CharaAnime CurrentAnime { get; private set; }

	Character m_Character;
	exSprite m_Body;
	exSprite m_Tool;
	float m_Time;
	bool m_Loop;
	int m_HeldFrame = -1;
	int m_Frame = -1;
	System.Action m_OnFinished;
	CALLBACK_INFO[] m_Callbacks;
	int m_NextCallback;

	void Awake()
	{
		m_Character = GetComponent<Character>();
		m_Body = GetComponent<exSprite>();
		Transform tool = transform.FindChild("hamme");
		m_Tool = tool != null ? tool.GetComponent<exSprite>() : null;
		if (shadow == null)
		{
			Transform s = transform.FindChild("shadow");
			if (s == null) s = transform.FindChild("Shadow");
			if (s != null) shadow = s.gameObject;
		}
	}

	void Update()
	{
		if (CurrentAnime == CharaAnime.None || m_HeldFrame >= 0)
		{
			return;
		}
		m_Time += Time.deltaTime;
		float length = GetAnimeLength(CurrentAnime);
		while (m_Callbacks != null && m_NextCallback < m_Callbacks.Length && m_Callbacks[m_NextCallback].time <= m_Time)
		{
			var info = m_Callbacks[m_NextCallback++];
			if (info.callback != null) info.callback();
		}
		if (!m_Loop && m_Time >= length)
		{
			// Holds the last frame; the finish call may start the next motion.
			m_Time = length;
			ShowFrame(GetFrameCount(CurrentAnime) - 1);
			var onFinished = m_OnFinished;
			m_OnFinished = null;
			m_Callbacks = null;
			if (onFinished != null) onFinished();
			return;
		}
		ShowFrame((int)(m_Time * FRAME_RATE) % GetFrameCount(CurrentAnime));
	}

	/// <summary>
	/// Plays a motion once, then calls onFinished.
	/// </summary>
	public void Play(CharaAnime anime, System.Action onFinished)
	{
		Begin(anime, false);
		m_OnFinished = onFinished;
	}

	/// <summary>
	/// Plays a motion once with calls at the given times, then calls onFinished.
	/// </summary>
	public void Play(CharaAnime anime, CALLBACK_INFO[] callbacks, System.Action onFinished)
	{
		Begin(anime, false);
		m_OnFinished = onFinished;
		if (callbacks != null)
		{
			m_Callbacks = (CALLBACK_INFO[])callbacks.Clone();
			System.Array.Sort(m_Callbacks, (a, b) => a.time.CompareTo(b.time));
		}
	}

	/// <summary>
	/// Loops a motion.
	/// </summary>
	public void PlayLoop(CharaAnime anime, bool flip = true)
	{
		// The same loop goes on without restarting.
		if (m_Loop && CurrentAnime == anime && m_HeldFrame < 0)
		{
			return;
		}
		Begin(anime, true);
	}

	void Begin(CharaAnime anime, bool loop)
	{
		// A motion replaced before its end does not call its finish.
		m_OnFinished = null;
		m_Callbacks = null;
		m_NextCallback = 0;
		CurrentAnime = anime;
		m_Loop = loop;
		m_Time = 0f;
		m_HeldFrame = -1;
		m_Frame = -1;
		ShowFrame(0);
	}

	public float GetAnimeLength(CharaAnime anime)
	{
		return GetFrameCount(anime) / FRAME_RATE;
	}

	public int GetFrameCount(CharaAnime anime)
	{
		int index = (int)anime;
		return (index >= 0 && index < sFrameCount.Length) ? sFrameCount[index] : 1;
	}

	/// <summary>
	/// Shows one frame of a motion and holds it.
	/// </summary>
	public void SetFrame(CharaAnime anime, int frame)
	{
		if (CurrentAnime != anime)
		{
			Begin(anime, false);
		}
		m_HeldFrame = Mathf.Clamp(frame, 0, GetFrameCount(anime) - 1);
		m_Time = m_HeldFrame / FRAME_RATE;
		ShowFrame(m_HeldFrame);
	}

	public void SetActiveShadow(bool active)
	{
		if (shadow != null)
		{
			shadow.SetActive(active);
		}
	}

	/// <summary>
	/// Tints the named tool sprite of a motion.
	/// </summary>
	public void SetToolColor(CharaAnime anime, string toolName, Color color)
	{
		Transform tool = transform.FindChild(toolName);
		if (tool == null)
		{
			foreach (var sprite in GetComponentsInChildren<exSprite>(true))
			{
				if (sprite.name == toolName) { tool = sprite.transform; break; }
			}
		}
		if (tool != null && tool.GetComponent<exSprite>() != null)
		{
			tool.GetComponent<exSprite>().color = color;
		}
	}

	/// <summary>
	/// Makes the worn accessories follow the current frame of the body.
	/// </summary>
	public void SyncAccessoryAnime(bool force)
	{
		var accessories = GetComponent<CharacterAccessoryManager>();
		// Accessories place themselves by the body's atlas frame; without an atlas there is none.
		if (accessories == null || m_Body == null || m_Body.atlas == null)
		{
			return;
		}
		var key = new AccessoryTransform.FrameKey();
		key.atlas = m_Body.atlas;
		key.spriteName = m_Body.textureName;
		key.turn = IsTurned();
		foreach (Accessory accessory in accessories.GetAccessoryList())
		{
			if (accessory != null)
			{
				accessory.SetFrame(key, force);
			}
		}
	}

	/// <summary>
	/// Redraws the current frame for the current facing.
	/// </summary>
	public void UpdateImage()
	{
		int frame = m_Frame < 0 ? 0 : m_Frame;
		m_Frame = -1;
		ShowFrame(frame);
	}

	bool IsTurned()
	{
		// Images face left; facing right mirrors them.
		return m_Character != null && !Character.IsLeft(m_Character.Direction);
	}

	void ShowFrame(int frame)
	{
		if (frame == m_Frame)
		{
			return;
		}
		m_Frame = frame;
		string number = (frame + 1).ToString("00");
		if (m_Body != null)
		{
			bool back = m_Character != null && m_Character.IsBack;
			m_Body.textureName = CurrentAnime.ToString().ToLower() + (back ? "_back_" : "_") + number;
			Vector2 scale = m_Body.scale;
			scale.x = IsTurned() ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
			m_Body.scale = scale;
		}
		if (m_Tool != null && CurrentAnime == CharaAnime.Hammer)
		{
			m_Tool.textureName = "hamme" + number;
		}
		SyncAccessoryAnime(false);
	}
}
