using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the states where a character plays with a decoration. The decoration and its routine
/// parameter come in the DecopartsManager.Param given to Routine; DecopartsRoutine does the play,
/// OnFinished runs when the state ends and OnDecopartsMoving when the player moves the decoration
/// meanwhile.
/// </summary>
public class CharacterState_DecopartsBase : CharacterStateBase
{
	/// <summary>
	/// The decoration being used (null once it is gone).
	/// </summary>
	protected DecopartsManager decoparts;

	/// <summary>
	/// The field of the decoration, for states that water it.
	/// </summary>
	protected FieldManager objManager;

	/// <summary>
	/// True while the play itself runs.
	/// </summary>
	protected bool playing;

	public CharacterState_DecopartsBase(Character chara, CharacterAnimeManager anime, CharacterState state)
		: base(chara, anime, state, CharacterStateType.Play)
	{
	}

	protected virtual IEnumerator DecopartsRoutine(object param, bool resumed)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Called when the state ends; releases the decoration.
	/// </summary>
	public virtual void OnFinished()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Runs in place of the play when the decoration is moved.
	/// </summary>
	protected virtual IEnumerator OnDecopartsMoving()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// True when the play should end early (the decoration is moved or the character called).
	/// </summary>
	protected bool RequestingAbort()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Waits seconds, ending early on RequestingAbort.
	/// </summary>
	protected void WaitForSecondWithRequestingAbort(float seconds)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Faces left (true) or right.
	/// </summary>
	protected void SetDirection(bool left)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Goes to a position as given, and keeps it while the decoration stays.
	/// </summary>
	protected void KeepGotoNoNormalize(Vector3 position)
	{
		throw new System.NotImplementedException();
	}
}
