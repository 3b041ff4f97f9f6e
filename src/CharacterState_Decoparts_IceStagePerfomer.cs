/// <summary>
/// A performer of the ice stage: waits its turn at the stage, performs the show, plays an encore or
/// leaves.
/// </summary>
public class CharacterState_Decoparts_IceStagePerfomer : CharacterState_DecopartsBase
{
	/// <summary>
	/// Where the performer is; bit flags, tested by the stage against masks of several states.
	/// </summary>
	[System.Flags]
	public enum qp
	{
		Wait = 1,
		Encoring = 2,
		// IceStage.IsAllStandby tests the mask 12 (Exit | Quited).
		Exit = 4,
		Quited = 8,
	}

	public qp PerformerState;

	/// <summary>
	/// Set by the stage to stop the show (its audience has gone).
	/// </summary>
	public bool AbortPerformance;

	/// <summary>
	/// True once the performer has left the stage for good.
	/// </summary>
	public bool QuitState;

	public CharacterState_Decoparts_IceStagePerfomer(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.Decoparts_IceStagePerfomer)
	{
	}

	public void StartPerformance(IceStage.Performance performance)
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
	public void NotifyLeave(CharacterState_Decoparts_IceStagePerfomer state)
	{
		throw new System.NotImplementedException();
	}
}
