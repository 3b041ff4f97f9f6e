/// <summary>
/// A performer of the Funassyi stage: waits its turn at the stage, performs the show, plays an encore or
/// leaves.
/// </summary>
public class CharacterState_Decoparts_FunassyiStagePerfomer : CharacterState_DecopartsBase
{
	/// <summary>
	/// Where the performer is; bit flags, tested by the stage against masks of several states.
	/// </summary>
	[System.Flags]
	public enum mk
	{
		Standby = 1,
		Wait = 2,
		Player = 4,
	}

	public mk PerformerState;

	/// <summary>
	/// Set by the stage to stop the show (its audience has gone).
	/// </summary>
	public bool AbortPerformance;

	/// <summary>
	/// True once the performer has left the stage for good.
	/// </summary>
	public bool QuitState;

	public CharacterState_Decoparts_FunassyiStagePerfomer(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Decoparts_FunassyiStagePerfomer)
	{
	}

	public void StartPerformance(FunassyiStage.Performance performance)
	{
		throw new System.NotImplementedException();
	}

	public void Encore()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Another performer has left.
	/// </summary>
	public void NotifyLeave(CharacterState_Decoparts_FunassyiStagePerfomer state)
	{
		throw new System.NotImplementedException();
	}
}
