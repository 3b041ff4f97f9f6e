using UnityEngine;

/// <summary>
/// A slope of the island: cats on it walk along it to its point (CharacterState_Decoparts_Slope).
/// Enabled only on extended ground.
/// </summary>
public class Slope : DecopartsManager
{
	public class RoutineParam
	{
		public Vector3 point;
	}
}
