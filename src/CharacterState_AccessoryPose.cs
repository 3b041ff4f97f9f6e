/*
 * Plays one randomly chosen special motion from the character's accessories. For characters that
 * cannot move, it then walks back onto the nearest map grid point. Tapping switches to Focus
 * unless a next state is pending, and a stop interrupt jumps to the space routine.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// アクセサリ特有モーション.
/// </summary>
public class CharacterState_AccessoryPose : CharacterStateBase
{
	public CharacterState_AccessoryPose(Character chara, CharacterAnimeManager anime)
		:base(chara, anime, CharacterState.AccessoryPose, CharacterStateType.Play)
	{
		RoutineTraits = Character.ROUTINE_TRAITS.DelayMovedState;

		DefaultTapReaction = TapReactionContext.CreateImmediate(() =>
			{
				if (!chara.IsNextStateWorking())
				{
					// 1)タッチ
					ChangeState(CharacterState.Focus);
				}
			}
		);

		// 停止して呼ばれるコールバック.
		RegisterInterrupt(IsNotMovableLight, JumpToSpaceRoutine);
	}

	public override IEnumerator Routine(object param, bool resumed)
	{
		var motions = character.m_AccessoryManager.GetSpecialMotions();
		// Picks uniformly among the accessory motions, since integer Random.Range excludes its
		// maximum.
		var motion = motions[Random.Range(0, motions.Count)];

		if (motion.SpecialMotion == CharaAnime.CatPlay)
		{
			// For the same reason, Random.Range(2, 3) passes 2 here and in the call below.
			PlaySleep(motion.SpecialMotion, Random.Range(2, 3));
			yield return null;
		}
		else
		{
            if (motion.SpecialMotion == CharaAnime.RainCoat)
            {
                animeManager.SetToolColor(CharaAnime.RainCoat, "RAINCOAT0", motion.SpecialMotionColor);
            }

			PlayAnimeAsync(
                motion.SpecialMotion,
                Random.Range(2, 3),
                false                                        // 反転キャンセル.
            );
			yield return null;
		}

		// 移動する可能性の無いキャラは次の位置へ移動してから待機.
		if (IsNotMovable())
		{
			var currentPosition = GetPosition();
			int currentGrid = MapController.Position2NearMapId(currentPosition);
			var currentGridPosition = GetPositionByMapId(currentGrid);
			// Only moves when more than 0.1 units away (squared distance 0.01), so a character
			// already on its grid point does not walk.
			if ((currentGridPosition - currentPosition).sqrMagnitude > 0.01f)
			{
				GotoWalkLiner(currentGridPosition);
				yield return null;
			}
		}
	}
}
