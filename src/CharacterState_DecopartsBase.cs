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

	ObjectManager m_DecopartsObject;
	bool m_Finished;

	public CharacterState_DecopartsBase(Character chara, CharacterAnimeManager anime, CharacterState state)
		: base(chara, anime, state, CharacterStateType.Play)
	{
		// Moving the decoration (or its going) stops the play: OnDecopartsMoving runs instead.
		RegisterInterrupt(() => decoparts != null ? IsObjectMoved() : !ReferenceEquals(decoparts, null), OnDecopartsMoving);
	}

	public override IEnumerator Routine(object param, bool resumed)
	{
		var p = param as DecopartsManager.Param;
		if (p == null || p.manager == null)
		{
			yield break;
		}
		decoparts = p.manager;
		objManager = decoparts.GetComponent<FieldManager>();
		m_DecopartsObject = decoparts.GetComponent<ObjectManager>();
		if (m_DecopartsObject != null)
		{
			RegisterMoveTarget(m_DecopartsObject);
		}
		yield return DecopartsRoutine(p.param, resumed);
	}

	protected override void OnLeave()
	{
		if (m_Finished || ReferenceEquals(decoparts, null))
		{
			return;
		}
		m_Finished = true;
		OnFinished();
	}

	protected virtual IEnumerator DecopartsRoutine(object param, bool resumed)
	{
		yield break;
	}

	/// <summary>
	/// Called when the state ends; releases the decoration.
	/// </summary>
	public virtual void OnFinished()
	{
		playing = false;
		UnregisterMoveTarget();
	}

	/// <summary>
	/// Runs in place of the play when the decoration is moved: the character stands idle a moment,
	/// jumps off if it is shut in where it stands, then goes back to its life.
	/// </summary>
	protected virtual IEnumerator OnDecopartsMoving()
	{
		playing = false;
		UnregisterMoveTarget();
		WaitAsync(0.5f);
		yield return null;
		if (IsNotMovableLight())
		{
			yield return JumpToSpaceRoutine();
		}
	}

	/// <summary>
	/// True when the play should end early (the decoration is moved or gone).
	/// </summary>
	protected bool RequestingAbort()
	{
		return decoparts == null || IsObjectMoved();
	}

	/// <summary>
	/// Waits seconds, ending early on RequestingAbort.
	/// </summary>
	protected void WaitForSecondWithRequestingAbort(float seconds)
	{
		RunAsyncAndBlockedResume(WaitWithAbort(seconds));
	}

	IEnumerator WaitWithAbort(float seconds)
	{
		for (float t = 0f; t < seconds && !RequestingAbort(); t += Time.deltaTime)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Faces left (true) or right.
	/// </summary>
	protected void SetDirection(bool left)
	{
		character.SetLeftOrRight(left);
	}

	/// <summary>
	/// Goes to a position as given, and keeps it while the decoration stays.
	/// </summary>
	protected void KeepGotoNoNormalize(Vector3 position)
	{
		GotoWalkLinerNoNormalize(position);
	}
}
