using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sound effects, jingles and background music, each on an AudioSource of a child object
/// ("SE_name", "Jingle", "BGM"). Effects follow the SE setting and music and jingles the BGM setting
/// (PrefsAccessor UseSE / UseBGM): with a setting off nothing starts, and the music track is kept so that
/// BGM_Config_Controll can start it when the setting is turned on again. Clips come from m_SEParameter.
/// </summary>
public class SoundManager : EL_Singleton<SoundManager>
{
	/// <summary>
	/// Sound effects the game plays by name.
	/// </summary>
	public enum SE
	{
		Casher,
		CatVoice1,
		CatVoice2,
		CatVoice3,
		CatVoice4,
		CatVoice5,
		CoinEnter,
		CommonClose,
		CommonDecide,
		CommonTap,
		DRUMROLL,
		DrumTap,
		Funassyi01,
		Funassyi02,
		Funassyi03,
		Funassyi04,
		Funassyi05,
		Funassyi06,
		Funassyi07,
		Funassyi08,
		Funassyi09,
		Funassyi10,
		Funassyi11,
		Funassyi12,
		Funassyi13,
		Funassyi21,
		Funassyi23,
		Like,
		MeowConnectStart,
		NotEnough,
		PopUpTap,
		QuizCorrect,
		QuizUncorrect,
		Ripple,
		RubyEnter,
		Screenshot,
		Seeding,
		SickleTap,
		gachabusy1,
		gachabusy2,
		gachaglad1,
		gachaglad2,
		gachaname1,
		gachaname2,
		gachanya1,
		gachanya2,
		gachanyanko1,
		gachanyanko2,
		gachaseeya1,
		gachaseeya2,
		gachathanks1,
		gachathanks2,
		gachawai1,
		gachawai2,
		gachayahho1,
		gachayahho2,
		gachayatta1,
		gachayatta2,
		gachayeah1,
		gachayeah2,
		mukubusy1,
		mukubusy2,
		mukufantastic1,
		mukufantastic2,
		mukuglad1,
		mukuglad2,
		mukuname1,
		mukuname2,
		mukunya1,
		mukunya2,
		mukunyanko1,
		mukunyanko2,
		mukusad1,
		mukusad2,
		mukuthanks1,
		mukuthanks2,
		mukuwai1,
		mukuwai2,
		mukuyatta1,
		mukuyatta2,
		mukuyeah1,
		mukuyeah2,
	}

	/// <summary>
	/// Short tunes played over the music.
	/// </summary>
	public enum JINGLE
	{
		LevelUp,
	}

	/// <summary>
	/// Music volume GameController restores; 1 is an AudioSource's own default.
	/// </summary>
	public static float DefaultBGMVolume = 1f;

	/// <summary>
	/// Where the clips come from (a plain SEParameter when none is set).
	/// </summary>
	public SEParameter m_SEParameter;

	const string SE_PATH = "Sound/SE/";
	const string JINGLE_PATH = "Sound/Jingle/";
	const string BGM_PATH = "Sound/BGM/";

	readonly Dictionary<SE, AudioSource> m_SESources = new Dictionary<SE, AudioSource>();
	readonly Dictionary<string, AudioClip> m_Clips = new Dictionary<string, AudioClip>();
	AudioSource m_JingleSource;
	AudioSource m_BGMSource;
	bool m_HasBGM;
	float m_BGMVolume = DefaultBGMVolume;
	Coroutine m_Fade;

	public void Play(SE se)
	{
		PlaySE(se, false);
	}

	/// <summary>
	/// Every caller passes channel -1 (any channel): each effect plays on its own source, and playing it
	/// again restarts it.
	/// </summary>
	public void Play(SE se, int channel)
	{
		PlaySE(se, false);
	}

	public void PlayLoop(SE se)
	{
		PlaySE(se, true);
	}

	public void StopSE(SE se)
	{
		AudioSource source;
		if (m_SESources.TryGetValue(se, out source) && source != null)
		{
			source.Stop();
		}
	}

	public bool IsPlayingSE(SE se)
	{
		AudioSource source;
		return m_SESources.TryGetValue(se, out source) && source != null && source.isPlaying;
	}

	public void StopAllSE()
	{
		foreach (AudioSource source in m_SESources.Values)
		{
			if (source != null)
			{
				source.Stop();
			}
		}
	}

	public void PlayJingle(JINGLE jingle)
	{
		if (!PrefsAccessor.GetUseBGM())
		{
			return;
		}
		if (m_JingleSource == null)
		{
			m_JingleSource = CreateSource("Jingle");
		}
		m_JingleSource.clip = GetClip(JINGLE_PATH + jingle);
		m_JingleSource.loop = false;
		m_JingleSource.Play();
	}

	public void PlayBGM(BGMClips clip)
	{
		StopFade();
		SetBGM(clip, m_BGMVolume);
	}

	public void StopBGM()
	{
		StopFade();
		m_HasBGM = false;
		if (m_BGMSource != null)
		{
			m_BGMSource.Stop();
		}
	}

	public void SetBGMVolume(float volume)
	{
		m_BGMVolume = volume;
		BGMSource().volume = volume;
	}

	public void FadeinBGM(float time, BGMClips clip)
	{
		FadeinBGM(time, clip, null);
	}

	/// <summary>
	/// Starts the track at volume 0 and raises it to the music volume over time seconds.
	/// </summary>
	public void FadeinBGM(float time, BGMClips clip, Action onFinished)
	{
		StopFade();
		SetBGM(clip, 0f);
		m_Fade = StartCoroutine(FadeBGM(0f, m_BGMVolume, time, false, onFinished));
	}

	public void FadeoutBGM(float time)
	{
		FadeoutBGM(time, null);
	}

	/// <summary>
	/// Lowers the music to 0 over time seconds, then stops it.
	/// </summary>
	public void FadeoutBGM(float time, Action onFinished)
	{
		StopFade();
		m_Fade = StartCoroutine(FadeBGM(BGMSource().volume, 0f, time, true, onFinished));
	}

	/// <summary>
	/// The object that plays the current music; null when no music plays.
	/// </summary>
	public GameObject getCurrentBGM()
	{
		return m_BGMSource != null && m_BGMSource.isPlaying ? m_BGMSource.gameObject : null;
	}

	/// <summary>
	/// Applies the music on/off setting of the config dialog: off stops the music, on starts the kept track.
	/// </summary>
	public void BGM_Config_Controll()
	{
		AudioSource source = BGMSource();
		if (!PrefsAccessor.GetUseBGM())
		{
			source.Stop();
		}
		else if (m_HasBGM && !source.isPlaying)
		{
			source.Play();
		}
	}

	void PlaySE(SE se, bool loop)
	{
		if (!PrefsAccessor.GetUseSE())
		{
			return;
		}
		AudioSource source;
		if (!m_SESources.TryGetValue(se, out source) || source == null)
		{
			source = CreateSource("SE_" + se);
			m_SESources[se] = source;
		}
		source.clip = GetClip(SE_PATH + se);
		source.loop = loop;
		source.Play();
	}

	void SetBGM(BGMClips clip, float volume)
	{
		AudioSource source = BGMSource();
		m_HasBGM = true;
		// A downloadable track (_DL) is the file of the track's own name.
		source.clip = GetClip(BGM_PATH + clip.ToString().Replace("_DL", string.Empty));
		source.loop = true;
		source.volume = volume;
		if (PrefsAccessor.GetUseBGM())
		{
			source.Play();
		}
		else
		{
			source.Stop();
		}
	}

	IEnumerator FadeBGM(float from, float to, float time, bool stopAtEnd, Action onFinished)
	{
		AudioSource source = BGMSource();
		for (float t = 0f; t < time; t += Time.deltaTime)
		{
			source.volume = Mathf.Lerp(from, to, t / time);
			yield return null;
		}
		source.volume = to;
		if (stopAtEnd)
		{
			source.Stop();
			source.volume = m_BGMVolume;
			m_HasBGM = false;
		}
		m_Fade = null;
		if (onFinished != null)
		{
			onFinished();
		}
	}

	void StopFade()
	{
		if (m_Fade != null)
		{
			StopCoroutine(m_Fade);
			m_Fade = null;
			BGMSource().volume = m_BGMVolume;
		}
	}

	AudioSource BGMSource()
	{
		if (m_BGMSource == null)
		{
			m_BGMSource = CreateSource("BGM");
			m_BGMSource.volume = m_BGMVolume;
		}
		return m_BGMSource;
	}

	AudioSource CreateSource(string objectName)
	{
		GameObject obj = new GameObject(objectName);
		obj.transform.parent = transform;
		return obj.AddComponent<AudioSource>();
	}

	AudioClip GetClip(string path)
	{
		AudioClip clip;
		if (!m_Clips.TryGetValue(path, out clip) || clip == null)
		{
			if (m_SEParameter == null)
			{
				m_SEParameter = ScriptableObject.CreateInstance<SEParameter>();
			}
			clip = m_SEParameter.GetClip(path);
			m_Clips[path] = clip;
		}
		return clip;
	}
}
