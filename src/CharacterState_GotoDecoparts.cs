using System.Collections;
using UnityEngine;

/// <summary>
/// A cat on its way to a decoration it was called to; it uses the decoration on arrival (the
/// decoration says how), else it walks on.
/// </summary>
public class CharacterState_GotoDecoparts : CharacterStateBase
{
	/// <summary>
	/// The decoration and, if given, the point to go to (relative to it; else one of its own entry
	/// points).
	/// </summary>
	public class em
	{
		public readonly ObjectManager target;
		public readonly Vector3? point;

		public em(ObjectManager target_)
		{
			target = target_;
			point = null;
		}

		public em(ObjectManager target_, Vector3 point_)
		{
			target = target_;
			point = point_;
		}
	}

	public CharacterState_GotoDecoparts(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.GotoDecoparts, CharacterStateType.Play)
	{
	}

	public override IEnumerator Routine(object param, bool resumed)
	{
		var goal = (em)param;
		if (goal.target == null)
		{
			yield break;
		}

		Vector3 point;
		if (goal.point.HasValue)
		{
			point = goal.point.Value;
		}
		else
		{
			var decoparts = goal.target.GetComponent<DecopartsManager>();
			Vector3[] entries = decoparts != null ? decoparts.GetEntryPoints() : null;
			if (entries == null || entries.Length == 0)
			{
				yield break;
			}
			point = entries[Random.Range(0, entries.Length)];
		}

		// The way ends when the player moves the decoration meanwhile.
		RegisterMoveTarget(goal.target);
		GotoRunning(goal.target, point, false);
		yield return null;
		bool moved = IsObjectMoved();
		UnregisterMoveTarget();
		if (moved)
		{
			yield break;
		}

		DecopartsManager.Param usable = DecopartsManager.GetUsableDecoparts(character);
		if (usable != null)
		{
			character.ChangeState(usable.state, usable);
			yield return null;
		}
	}
}
