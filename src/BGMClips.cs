/// <summary>
/// Background music tracks (SoundManager.PlayBGM / FadeinBGM).
/// </summary>
public enum BGMClips
{
	BGM_MainTitle,
	BGM_Game_DL,
	BGM_AccessoryShop_DL,
}
