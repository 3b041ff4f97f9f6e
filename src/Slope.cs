using UnityEngine;

/// <summary>
/// A slope of the island: cats on it walk along it to its point (CharacterState_Decoparts_Slope).
/// Enabled only on extended ground. No character state carries a slope's RoutineParam (the slope
/// state registers under the Rafflesia id), so the slope offers no play to cats.
/// </summary>
public class Slope : DecopartsManager
{
	public class RoutineParam
	{
		public Vector3 point;
	}
}
