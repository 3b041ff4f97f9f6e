/*
 * Walks a character from the flower's entry point to its watering point, waters it two or three
 * times, then walks back to the entry point. Both points are offsets from the decoration's local
 * position, and OnFinished calls Finish on the decoration as a Flower.
 */
using UnityEngine;
using System.Collections;

// 継続的なタスク化
public class CharacterState_Decoparts_Rafflesia : CharacterState_DecopartsBase
{
	Rafflesia.RoutineParam			routineParam;
	Vector3?						fromPosition;


	public CharacterState_Decoparts_Rafflesia(
		Character chara, CharacterAnimeManager anime)
			: base(chara, anime, CharacterState.Decoparts_Rafflesia)
	{}
	
	public	override void	OnFinished()
	{
		base.OnFinished();
		
		if (decoparts != null)
		{
			((Flower)decoparts).Finish();
		}
	}

	// Params が入ってくる
	protected override IEnumerator DecopartsRoutine(object param_, bool resumed)
	{
		routineParam = (Rafflesia.RoutineParam)param_;

		var basePosition = decoparts.transform.localPosition;
		fromPosition = basePosition + routineParam.entryPoint;
		var toPosition = basePosition + routineParam.wateringPoint;

		KeepGotoNoNormalize(toPosition);
		yield return null;

		// The integer Random.Range excludes its upper bound, so loop is 2 or 3.
		for (int i = 0, loop = UnityEngine.Random.Range(2, 4); i < loop; ++i)
		{
			RunAsyncAndBlockedResume(Watering(objManager));
			yield return null;
		}

		GotoWalkLinerNoNormalize(fromPosition.Value);
		yield return null;
	}
}
