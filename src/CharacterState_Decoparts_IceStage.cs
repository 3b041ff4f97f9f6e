/// <summary>
/// A visitor of the ice stage: walks up, watches the show and reacts to it, then leaves.
/// </summary>
public class CharacterState_Decoparts_IceStage : CharacterState_DecopartsBase
{
	public CharacterState_Decoparts_IceStage(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Decoparts_IceStage)
	{
	}

	/// <summary>
	/// Reacts to the show at time (GameController time).
	/// </summary>
	public void Action(IceStage.VisitorAction action, long time)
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
