using UnityEngine;

/// <summary>
/// A helper that builds a gate: walks in through check points, works at its work point, and walks
/// back out when the building is done.
/// </summary>
public class CharacterState_GateNyan : CharacterStateBase
{
	/// <summary>
	/// Route and work of one helper.
	/// </summary>
	public class ei
	{
		public ExtendBuildingObject extendBuildingObject;
		public int extendCharacterId;
		public Vector3[] toCheckPoints;
		public Vector3[] workPoints;
		public Vector3[] backCheckPoints;
		public Character.DIRECTION lookDirection;
		public CharaAnime charaAnime;
	}

	public CharacterState_GateNyan(Character chara, CharacterAnimeManager anime)
		: base(chara, anime, CharacterState.GateNyan, CharacterStateType.Free)
	{
	}
}
