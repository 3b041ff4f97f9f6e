/// <summary>
/// A cat that watches the fishery at work.
/// </summary>
public class CharacterState_WatchFishing : CharacterStateBase
{
	public CharacterState_WatchFishing(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Fishery, CharacterStateType.Play)
	{
	}
}
