using UnityEngine;

/// <summary>
/// A cat on its way to a decoration it was called to; it uses the decoration on arrival.
/// </summary>
public class CharacterState_GotoDecoparts : CharacterStateBase
{
	/// <summary>
	/// The decoration and, if given, the point to go to (else its own entry points).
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
}
