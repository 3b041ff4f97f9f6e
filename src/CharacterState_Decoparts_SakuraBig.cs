/*
 * Runs a character's visit to the big cherry tree. The entry index picks one of four action
 * coroutines, which walk, jump, sit or run through the action points before leaving by the exit
 * point. Each action sets actionType to END as its last step, which ends the loop in
 * DecopartsRoutine. OnFinished and OnDecopartsMoving both call Finish with the entry index and
 * restore the shadow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterState_Decoparts_SakuraBig : CharacterState_DecopartsBase
{
	SakuraBig.RoutineParam			routineParam;
	
	Vector3			defaultPosition = Vector3.zero;
	SakuraBig.ActionType			actionType;
	
	
	public	CharacterState_Decoparts_SakuraBig(
		Character chara, CharacterAnimeManager anime)
			: base(chara, anime, CharacterState.Decoparts_SakuraBig)
	{}
	
	public	override void	OnFinished()
	{
		base.OnFinished();
		
		if (decoparts != null)
		{
			((SakuraBig)decoparts).Finish(routineParam.entryIndex);
		}

		RestoreShadow();
	}
	
	protected override IEnumerator OnDecopartsMoving()
	{
		// When the tree is being moved, the character is placed at its entry point and the tree's
		// scale and rotation are reset before the base move handling runs.
		SetPosition(decoparts.transform.localPosition + routineParam.entryPoint);
		
		if (decoparts != null)
		{
			decoparts.transform.localScale    = Vector3.one;
			decoparts.transform.localRotation = Quaternion.Euler(Vector3.zero);
			((SakuraBig)decoparts).Finish(routineParam.entryIndex);
		}
		RestoreShadow();
		
		RunAsyncAndBlockedResume(base.OnDecopartsMoving());
		yield return null;
	}
	
	// Params が入ってくる
	protected override IEnumerator DecopartsRoutine(object param_, bool resumed)
	{
		routineParam = (SakuraBig.RoutineParam)param_;

		defaultPosition = GetPosition();
		// 各座標データを初期化する
		Vector3 entryPosition = decoparts.transform.localPosition + routineParam.entryPoint;
		// This is the param's own list, so the offsets are turned into tree-relative positions in
		// place.
		List<Vector3> actionPosition = routineParam.actionPoint;
		int actionNum = actionPosition.Count;
		for (int i=0; i<actionNum; ++i)
		{
			actionPosition[i] = decoparts.transform.localPosition + actionPosition[i];
		}
		Vector3 exitPosition = decoparts.transform.localPosition + routineParam.exitPoint;
		
		
		// Entries 0 and 1 sit under the tree, 2 and 3 sit on top, 4 jumps on top, and any other
		// index runs laps.
		switch(routineParam.entryIndex)
		{
		case 0:
		case 1:	// 入口によって、行動(アクション)を決める
			actionType = SakuraBig.ActionType.SIT_UNDER_TREE;
			break;
		case 2:
		case 3:
			actionType = SakuraBig.ActionType.SIT_TOP_TREE;
			break;
		case 4:
			actionType = SakuraBig.ActionType.JUMP_TOP_TREE;
			break;
		default:
			actionType = SakuraBig.ActionType.RUNNING;
			break;
		}
		
		// Each pass runs the chosen action to completion; since every action ends by setting END,
		// one pass normally ends the loop.
		while(true)
		{
			switch(actionType)
			{
			case SakuraBig.ActionType.SIT_UNDER_TREE:	RunAsyncAndBlockedResume(_ActionSitUnderTree(
				entryPosition, actionPosition, exitPosition)); break;
			case SakuraBig.ActionType.SIT_TOP_TREE:	RunAsyncAndBlockedResume(_ActionSitTopTree(
				entryPosition, actionPosition, exitPosition)); break;
			case SakuraBig.ActionType.JUMP_TOP_TREE:	RunAsyncAndBlockedResume(_ActionJumpTopTree(
				entryPosition, actionPosition, exitPosition)); break;
			case SakuraBig.ActionType.RUNNING:	RunAsyncAndBlockedResume(_ActionRunning(
				entryPosition, actionPosition, exitPosition)); break;
			case SakuraBig.ActionType.END:		break;
			}
			
			if(actionType == SakuraBig.ActionType.END)
			{
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// actionPosition[0] is the approach point and [1] the sitting spot, so at least two points are
	/// needed. The sit lasts 20 to 60 seconds, measured by adding deltaTime each frame.
	/// </summary>
	protected IEnumerator	_ActionSitUnderTree(
		Vector3 entryPosition
		, List<Vector3> actionPosition
		, Vector3 exitPosition)
	{
		SetLookDirection(actionPosition[0]);
		GotoRunningLinerNoNormalize(actionPosition[0]);
		yield return null;
		
		animeManager.PlayLoop(CharaAnime.Sit);
		SetLookDirection(exitPosition);
		SetPosition(actionPosition[1]);
		// 時間制御
		float time_sit = UnityEngine.Random.Range(20.0f, 60.0f);
		float t_sit = 0.0f;
		while(time_sit > t_sit)
		{
			t_sit += Time.deltaTime;
			yield return null;
		}

		// Snaps back to the approach point before walking out.
		SetPosition(actionPosition[0]);
		GotoWalkLinerNoNormalize(exitPosition);
		yield return null;
		
		actionType = SakuraBig.ActionType.END;
	}
	/// <summary>
	/// Needs three points: the approach, the jump target on the tree and the sitting spot; the
	/// character leaves by jumping from [1] to the exit.
	/// </summary>
	protected IEnumerator _ActionSitTopTree(
		Vector3 entryPosition
		, List<Vector3> actionPosition
		, Vector3 exitPosition)
	{
		SetLookDirection(actionPosition[0]);
		GotoRunningLinerNoNormalize(actionPosition[0]);
		yield return null;
		SetLookDirection(actionPosition[1]);
		PlayJumpMotionAsync(actionPosition[1], DEFAULT_JUMP_SPEED, DEFAULT_JUMP_HEIGHT);
		yield return null;
		
		animeManager.PlayLoop(CharaAnime.Sit);
		SetLookDirection(exitPosition);
		SetPosition(actionPosition[2]);
		// 時間制御
		float time_sit = UnityEngine.Random.Range(20.0f, 60.0f);
		float t_sit = 0.0f;
		while(time_sit > t_sit)
		{
			t_sit += Time.deltaTime;
			yield return null;
		}
		
		SetPosition(actionPosition[1]);
		PlayJumpMotionAsync(exitPosition, DEFAULT_JUMP_SPEED, DEFAULT_JUMP_HEIGHT);
		yield return null;
		
		actionType = SakuraBig.ActionType.END;
	}
	
	/// <summary>
	/// Hops along every consecutive pair of points, jumps in place at [2] five to nine times, jumps
	/// back to [0] and walks out, so at least three points are needed.
	/// </summary>
	protected IEnumerator _ActionJumpTopTree(
		Vector3 entryPosition
		, List<Vector3> actionPosition
		, Vector3 exitPosition)
	{
		SetLookDirection(actionPosition[0]);
		GotoRunningLinerNoNormalize(actionPosition[0]);
		yield return null;
		
		for(int i = 0; i < actionPosition.Count - 1; ++i)
		{
			var	jumpEndPosition = actionPosition[i + 1];

			SetLookDirection(jumpEndPosition);
			PlayJumpMotionAsync(jumpEndPosition, DEFAULT_JUMP_SPEED, DEFAULT_JUMP_HEIGHT);
			yield return null;
		}
		
		SetDirection(true);
		character.SetFront();
		
		int jumpCount = UnityEngine.Random.Range(5, 10);
		SetDirection(true);
		character.SetFront();
		for(int i = 0; i < jumpCount; ++i)
		{
			PlayJumpMotionAsync(actionPosition[2], DEFAULT_JUMP_SPEED, DEFAULT_JUMP_HEIGHT);
			yield return null;
		}

		SetLookDirection(actionPosition[0]);
		PlayJumpMotionAsync(actionPosition[0], DEFAULT_JUMP_SPEED, DEFAULT_JUMP_HEIGHT);
		yield return null;
		
		SetLookDirection(exitPosition);
		GotoWalkLinerNoNormalize(exitPosition);
		yield return null;
		
		actionType = SakuraBig.ActionType.END;
	}

	/// <summary>
	/// Runs the full circuit of action points five to nine times, since the integer range excludes
	/// 10, then runs to the exit.
	/// </summary>
	protected IEnumerator _ActionRunning(
		Vector3 entryPosition
		, List<Vector3> actionPosition
		, Vector3 exitPosition)
	{
		int runCount = UnityEngine.Random.Range(5, 10);

		for(int i = 0; i < runCount; ++i)
		{
			foreach (var position in actionPosition)
			{
				SetLookDirection(position);
				GotoRunningLinerNoNormalize(position);
				yield return null;	
			}
		}

		SetLookDirection(exitPosition);
		GotoRunningLinerNoNormalize(exitPosition);
		yield return null;	
		actionType = SakuraBig.ActionType.END;
	}
}
