/// <summary>
/// A visitor of the Funassyi stage: walks up, watches the show and reacts to it, then leaves.
/// </summary>
public class CharacterState_Decoparts_FunassyiStage : CharacterState_DecopartsBase
{
	public CharacterState_Decoparts_FunassyiStage(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Decoparts_FunassyiStage)
	{
	}

	/// <summary>
	/// Reacts to the show at time (GameController time).
	/// </summary>
	public void Action(FunassyiStage.VisitorAction action, long time)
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
