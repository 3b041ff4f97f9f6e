/*
 * Moves a character to the slope param's point with one GotoWalkLiner call and ends; the state
 * registers itself with the base as CharacterState.Decoparts_Rafflesia.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 一時的なタスク化
public class CharacterState_Decoparts_Slope : CharacterState_DecopartsBase
{
	public	CharacterState_Decoparts_Slope(
		Character chara, CharacterAnimeManager anime)
			: base(chara, anime, CharacterState.Decoparts_Rafflesia)
	{
	}
	
	// Params が入ってくる
	protected override IEnumerator DecopartsRoutine(object param_, bool resumed)
	{
		var param = (Slope.RoutineParam)param_;

		// 専用の移動のみ
		GotoWalkLiner(param.point);
		yield return null;
	}
}
