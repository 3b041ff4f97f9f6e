/// <summary>
/// A visitor of the kids' stage: walks up, watches the show and reacts to it, then leaves.
/// </summary>
public class CharacterState_Decoparts_PKidsStage : CharacterState_DecopartsBase
{
	public CharacterState_Decoparts_PKidsStage(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Decoparts_PKidsStage)
	{
	}

	/// <summary>
	/// Reacts to the show at time (GameController time).
	/// </summary>
	public void Action(PKidsStage.VisitorAction action, long time)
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
