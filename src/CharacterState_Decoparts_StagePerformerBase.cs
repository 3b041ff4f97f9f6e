using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A performer of a stage: waits its turn at the stage, performs the show, plays an encore or
/// leaves. The subclass talks to its own kind of stage and gives the flags of its states.
/// </summary>
public abstract class CharacterState_Decoparts_StagePerformerBase<TFlags, TStage, TPerformer, TPerformance, TAction> : CharacterState_DecopartsBase
	where TFlags : struct
	where TStage : DecopartsManager
	where TPerformer : class
	where TPerformance : class
{
	/// <summary>
	/// Where the performer is; bit flags, tested by the stage against masks of several states.
	/// </summary>
	public TFlags PerformerState;

	/// <summary>
	/// Set by the stage to stop the show (its audience has gone).
	/// </summary>
	public bool AbortPerformance;

	/// <summary>
	/// True once the performer has left the stage for good.
	/// </summary>
	public bool QuitState;

	protected TStage m_Stage;
	protected TPerformer m_Performer;
	TPerformance m_Performance;
	GameObject m_Micstand;
	bool m_Encore;
	// The flags of: the show started, gone, walking to the waiting point, waiting, done with the show.
	readonly TFlags m_Showing, m_Quited, m_Walking, m_Waiting, m_Done;

	protected CharacterState_Decoparts_StagePerformerBase(Character chara, CharacterAnimeManager anime, CharacterState state,
		TFlags showing, TFlags quited, TFlags walking, TFlags waiting, TFlags done)
		: base(chara, anime, state)
	{
		m_Showing = showing;
		m_Quited = quited;
		m_Walking = walking;
		m_Waiting = waiting;
		m_Done = done;
	}

	protected abstract TPerformer AssignPerformer();
	/// <summary>
	/// Releases the performer and tells the stage that it has left.
	/// </summary>
	protected abstract void ReleasePerformer();
	protected abstract int PerformerIndex();
	protected abstract bool FullPerformer();
	protected abstract Vector3 GetPerformerWaitPoint();
	protected abstract Vector3 GetLookPoint();
	/// <summary>
	/// Starts the moves of the route on to (or off) the stage; false when there is none.
	/// </summary>
	protected abstract bool WalkRoute(bool outRoute, int index);
	protected abstract Vector3[] RepeatRoute();
	protected abstract Vector3[] LastPoint();
	protected abstract GameObject SetActiveMicstand();
	protected abstract void SetInactiveMicstand(GameObject micstand);
	protected abstract bool IsSinger();
	/// <summary>
	/// The music (and lights) of the show, by the first performer.
	/// </summary>
	protected abstract void ShowStarts();
	protected abstract void ShowEnds();
	protected abstract Vector3[] StartPoint(TPerformance performance);
	protected abstract int LoopCount(TPerformance performance);
	/// <summary>
	/// The actions of the part (0 first, 1 loop, 2 last; 3 to 5 the same for the singer).
	/// </summary>
	protected abstract List<TAction> Part(TPerformance performance, int part);
	/// <summary>
	/// Turns and plays one action.
	/// </summary>
	protected abstract void Act(TAction action);

	public void StartPerformance(TPerformance performance)
	{
		m_Performance = performance;
		m_Encore = false;
		// The stage watches the state from the same frame on.
		PerformerState = m_Showing;
	}

	public void Encore()
	{
		m_Encore = true;
	}

	/// <summary>
	/// Another performer has left.
	/// </summary>
	public void NotifyLeave(CharacterState_DecopartsBase state)
	{
		// The places are numbered again; the routine walks to its new waiting point.
	}

	public override void OnFinished()
	{
		base.OnFinished();
		Release();
	}

	void Release()
	{
		QuitState = true;
		PerformerState = m_Quited;
		if (m_Stage != null)
		{
			if (m_Micstand != null)
			{
				SetInactiveMicstand(m_Micstand);
				m_Micstand = null;
			}
			if (m_Performer != null)
			{
				ReleasePerformer();
			}
		}
		m_Performer = null;
	}

	bool Aborted()
	{
		return AbortPerformance || RequestingAbort();
	}

	/// <summary>
	/// Starts the walk along the points of a route (stage space); false when there is none.
	/// </summary>
	protected bool Walk(Vector3[] route)
	{
		if (route == null)
		{
			return false;
		}
		foreach (var point in route)
		{
			GotoWalkLinerNoNormalize(m_Stage.TransformPoint(point));
		}
		return true;
	}

	protected override IEnumerator DecopartsRoutine(object param, bool resumed)
	{
		m_Stage = (TStage)decoparts;
		m_Performer = AssignPerformer();
		if (m_Performer == null)
		{
			QuitState = true;
			PerformerState = m_Quited;
			yield break;
		}
		while (true)
		{
			// Waiting at its point until the show starts.
			while (m_Performance == null)
			{
				if (RequestingAbort() || FullPerformer())
				{
					yield return Leave();
					yield break;
				}
				Vector3 waitPoint = GetPerformerWaitPoint();
				if (((Vector2)(waitPoint - GetPosition())).sqrMagnitude > 0.0001f)
				{
					PerformerState = m_Walking;
					GotoWalkLinerNoNormalize(waitPoint);
					yield return null;
					continue;
				}
				PerformerState = m_Waiting;
				SetLookDirection(GetLookPoint());
				animeManager.PlayLoop(CharaAnime.Wait, true);
				yield return null;
			}

			var performance = m_Performance;
			m_Performance = null;
			playing = true;
			yield return Perform(performance);
			playing = false;

			PerformerState = m_Done;
			// The stage chooses the encore as soon as every performer is done.
			yield return null;
			yield return null;
			if (!m_Encore || Aborted())
			{
				break;
			}
			m_Encore = false;
			PlayAnimeAsync(CharaAnime.Glad, 1, false);
			yield return null;
			// Back to the waiting point for the next show.
			if (Walk(RepeatRoute()))
			{
				yield return null;
			}
		}
		yield return Leave();
	}

	IEnumerator Perform(TPerformance performance)
	{
		int index = PerformerIndex();
		// On to the stage and to its start point.
		if (WalkRoute(false, index))
		{
			yield return null;
		}
		if (index < StartPoint(performance).Length)
		{
			GotoWalkLinerNoNormalize(m_Stage.TransformPoint(StartPoint(performance)[index]));
			yield return null;
		}
		m_Micstand = SetActiveMicstand();
		if (index == 0)
		{
			ShowStarts();
		}
		int singer = IsSinger() ? 3 : 0;
		yield return Actions(Part(performance, singer));
		for (int i = 0; i < LoopCount(performance) && !Aborted(); i++)
		{
			yield return Actions(Part(performance, singer + 1));
		}
		yield return Actions(Part(performance, singer + 2));
		if (m_Micstand != null)
		{
			SetInactiveMicstand(m_Micstand);
			m_Micstand = null;
		}
		if (index == 0)
		{
			ShowEnds();
		}
	}

	IEnumerator Actions(List<TAction> actions)
	{
		if (actions == null)
		{
			yield break;
		}
		foreach (var action in actions)
		{
			if (Aborted())
			{
				yield break;
			}
			character.SetFront();
			Act(action);
			yield return null;
		}
	}

	/// <summary>
	/// Off the stage along the out route to its last point, then the stage lets it go.
	/// </summary>
	IEnumerator Leave()
	{
		PerformerState = m_Done;
		if (m_Performer != null)
		{
			int index = PerformerIndex();
			if (WalkRoute(true, index))
			{
				yield return null;
			}
			Vector3[] lastPoint = LastPoint();
			if (lastPoint != null && lastPoint.Length > 0)
			{
				GotoWalkLinerNoNormalize(m_Stage.TransformPoint(lastPoint[index % lastPoint.Length]));
				yield return null;
			}
		}
		Release();
	}
}
