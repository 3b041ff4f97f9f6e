using UnityEngine;

/// <summary>
/// The rafflesia, a flower decoration: a cat walks from an entry point to the watering point and
/// waters it (CharacterState_Decoparts_Rafflesia).
/// </summary>
public class Rafflesia : Flower
{
	/// <summary>
	/// Points relative to the decoration.
	/// </summary>
	public class RoutineParam
	{
		public Vector3 entryPoint;
		public Vector3 wateringPoint;
	}
}
