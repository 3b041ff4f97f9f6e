/*
 * Jumps the character to the Vector3 passed as parameter, then switches it to Walk.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// デバッグ用: 船から飛ぶ.
/// </summary>
public class CharacterState_DebugJump : CharacterStateBase {
	public CharacterState_DebugJump(Character chara, CharacterAnimeManager anime)
		:base(chara, anime, CharacterState.DebugJump, CharacterStateType.Work)
	{
	}

	public override IEnumerator Routine(object param, bool resumed) {
		// The cast throws unless the parameter is a boxed Vector3.
		Vector3 target = (Vector3)param;
		Jump(target);
		yield return null;

		ChangeState(CharacterState.Walk);
		yield return null;
	}

}
