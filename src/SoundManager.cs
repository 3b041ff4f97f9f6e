using System;
using UnityEngine;

/// <summary>
/// Plays the game's sound effects, jingles and background music.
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

	public void Play(SE se)
	{
		throw new NotImplementedException();
	}

	public void Play(SE se, int channel)
	{
		throw new NotImplementedException();
	}

	public void PlayLoop(SE se)
	{
		throw new NotImplementedException();
	}

	public void StopSE(SE se)
	{
		throw new NotImplementedException();
	}

	public bool IsPlayingSE(SE se)
	{
		throw new NotImplementedException();
	}

	public void StopAllSE()
	{
		throw new NotImplementedException();
	}

	public void PlayJingle(JINGLE jingle)
	{
		throw new NotImplementedException();
	}

	public void PlayBGM(BGMClips clip)
	{
		throw new NotImplementedException();
	}

	public void StopBGM()
	{
		throw new NotImplementedException();
	}

	public void SetBGMVolume(float volume)
	{
		throw new NotImplementedException();
	}

	public void FadeinBGM(float time, BGMClips clip)
	{
		throw new NotImplementedException();
	}

	public void FadeinBGM(float time, BGMClips clip, Action onFinished)
	{
		throw new NotImplementedException();
	}

	public void FadeoutBGM(float time)
	{
		throw new NotImplementedException();
	}

	public void FadeoutBGM(float time, Action onFinished)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// The object that plays the current music.
	/// </summary>
	public GameObject getCurrentBGM()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Applies the music on/off setting of the config dialog.
	/// </summary>
	public void BGM_Config_Controll()
	{
		throw new NotImplementedException();
	}
}
