/// <summary>
/// A performer of the kids' stage: waits its turn at the stage, performs the show, plays an encore or
/// leaves.
/// </summary>
public class CharacterState_Decoparts_PKidsStagePerfomer : CharacterState_DecopartsBase
{
	/// <summary>
	/// Where the performer is; bit flags, tested by the stage against masks of several states.
	/// </summary>
	[System.Flags]
	public enum su
	{
		Standby = 1,
		Wait = 2,
		Sit = 4,
	}

	public su PerformerState;

	/// <summary>
	/// Set by the stage to stop the show (its audience has gone).
	/// </summary>
	public bool AbortPerformance;

	/// <summary>
	/// True once the performer has left the stage for good.
	/// </summary>
	public bool QuitState;

	public CharacterState_Decoparts_PKidsStagePerfomer(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Decoparts_PKidsStagePerfomer)
	{
	}

	public void StartPerformance(PKidsStage.Performance performance)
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
	public void NotifyLeave(CharacterState_Decoparts_PKidsStagePerfomer state)
	{
		throw new System.NotImplementedException();
	}
}
