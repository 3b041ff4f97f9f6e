using UnityEngine;
using Xunit;

public class CoreTests
{
	static PlayerController NewPlayer(int level)
	{
		PlayerController player = new GameObject("PlayerController").AddComponent<PlayerController>();
		PlayerController.sInstance = player;
		player.m_Level = level;
		return player;
	}

	// A locked place's caution says the level it opens at: the table's text with {0} filled in.
	[Fact]
	public void CautionTextFillsTheUnlockLevel()
	{
		TestWorld.Begin();
		NewPlayer(5);
		BrokenSlopeCautionCollider slope = new GameObject("Slope").AddComponent<BrokenSlopeCautionCollider>();

		string text = slope.GetCautionText();

		Assert.Contains("40", text);
		Assert.DoesNotContain("{0}", text);
		Assert.DoesNotContain("FIELDCAUTION", text);
	}

	// Sharing opens at the tweet level: locked one level below it, unlocked at it, and the unlock is kept in prefs.
	[Fact]
	public void SharingIsLockedBelowItsLevelAndUnlockedAtIt()
	{
		TestWorld.Begin();
		PlayerController player = NewPlayer(ScreenShotAction.TWEET_UNLOCK_LEVEL - 1);

		Assert.False(FunctionController.I.IsFunctionUnlocked(FunctionType.SNS_TWITTER));
		Assert.False(FunctionController.I.HasPrefsAccessorFunction(FunctionType.SNS_TWITTER));

		player.m_Level = ScreenShotAction.TWEET_UNLOCK_LEVEL;
		Assert.True(FunctionController.I.IsFunctionUnlocked(FunctionType.SNS_TWITTER));
		Assert.True(FunctionController.I.HasPrefsAccessorFunction(FunctionType.SNS_TWITTER));
	}

	// With the sound settings off nothing plays; turning music on again in the config starts the kept track.
	[Fact]
	public void SoundSettingsSilenceTheSoundManager()
	{
		TestWorld.Begin();
		SoundManager sound = EL_Singleton<SoundManager>.GetInstance();
		PrefsAccessor.SetUseSE(false);
		PrefsAccessor.SetUseBGM(false);

		sound.Play(SoundManager.SE.CommonTap);
		sound.PlayBGM(BGMClips.BGM_Game_DL);
		Assert.False(sound.IsPlayingSE(SoundManager.SE.CommonTap));
		Assert.Null(sound.getCurrentBGM());

		PrefsAccessor.SetUseSE(true);
		PrefsAccessor.SetUseBGM(true);
		sound.BGM_Config_Controll();
		sound.Play(SoundManager.SE.CommonTap);
		Assert.True(sound.IsPlayingSE(SoundManager.SE.CommonTap));
		Assert.Equal("BGM_Game", sound.getCurrentBGM().GetComponent<AudioSource>().clip.name);
	}
}
