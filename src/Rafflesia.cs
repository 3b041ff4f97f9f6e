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

	[SerializeField] public Vector3[] entryPoints;
	[SerializeField] public Vector3 wateringPoint;

	public override Vector3[] GetEntryPoints()
	{
		return RevisionTurn(entryPoints);
	}

	protected override DecopartsManager.Param IsUsable(Character chara)
	{
		if (m_Using || entryPoints == null)
		{
			return null;
		}
		Vector3 charaDist = chara.transform.localPosition - transform.localPosition;
		foreach (Vector3 p in entryPoints)
		{
			Vector3 entryPoint = RevisionTurn(p);
			if ((entryPoint - charaDist).sqrMagnitude > ENTRY_DISTANCE_LIMIT_SQR)
			{
				continue;
			}
			m_Using = true;
			return CreateParam(CharacterState.Decoparts_Rafflesia,
				new RoutineParam { entryPoint = entryPoint, wateringPoint = RevisionTurn(wateringPoint) });
		}
		return null;
	}
}
