/// <summary>
/// A performer of the stage: waits its turn at the stage, performs the show, plays an encore or
/// leaves.
/// </summary>
public class CharacterState_Decoparts_StagePerfomer : CharacterState_DecopartsBase
{
	/// <summary>
	/// Where the performer is; bit flags, tested by the stage against masks of several states.
	/// </summary>
	[System.Flags]
	public enum yn
	{
		Running = 1,
		Wait = 2,
		Exit = 4,
		Quited = 8,
	}

	public yn PerformerState;

	/// <summary>
	/// Set by the stage to stop the show (its audience has gone).
	/// </summary>
	public bool AbortPerformance;

	/// <summary>
	/// True once the performer has left the stage for good.
	/// </summary>
	public bool QuitState;

	public CharacterState_Decoparts_StagePerfomer(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Decoparts_StagePerfomer)
	{
	}

	public void StartPerformance(Stage.Performance performance)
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
	public void NotifyLeave(CharacterState_Decoparts_StagePerfomer state)
	{
		throw new System.NotImplementedException();
	}
}
