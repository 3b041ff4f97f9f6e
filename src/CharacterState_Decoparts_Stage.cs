/// <summary>
/// A visitor of the stage: walks up, watches the show and reacts to it, then leaves.
/// </summary>
public class CharacterState_Decoparts_Stage : CharacterState_DecopartsBase
{
	public CharacterState_Decoparts_Stage(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Decoparts_Stage)
	{
	}

	/// <summary>
	/// Reacts to the show at time (GameController time).
	/// </summary>
	public void Action(Stage.VisitorAction action, long time)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Leaves the stage.
	/// </summary>
	public void Quit()
	{
		throw new System.NotImplementedException();
	}
}
