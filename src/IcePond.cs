using UnityEngine;

/// <summary>
/// An ice pond with a ramp: a cat skates down it in one of several ways, or sits on the rock
/// (CharacterState_Decoparts_IcePond). The ramp and the rock each take one cat.
/// </summary>
public class IcePond : DecopartsManager
{
	/// <summary>
	/// Points relative to the decoration; offsets are mirrored for a cat on the right side.
	/// </summary>
	public class RoutineParam
	{
		public Vector3 entryPoint;
		public Vector3 exitPoint;
		public bool isSkateMode;
		public Vector3 skateFromPoint;
		public Vector3 skateToPoint;
		public Vector3 tumbleModeOffset;
		public Vector3 slipModeOffset;
		public Vector3 sitFromPoint;
		public Vector3 sitToPoint;
		public float minActionTime;
		public float maxActionTime;
		/// <summary>
		/// The slot the cat holds (ramp or rock).
		/// </summary>
		public bool useFlag;
	}

	[SerializeField] public Vector3 skateEntryPoint;
	[SerializeField] public Vector3 sitEntryPoint;
	[SerializeField] public Vector3 exitPoint;
	[SerializeField] public Vector3 skateFromPoint;
	[SerializeField] public Vector3 skateToPoint;
	[SerializeField] public Vector3 tumbleModeOffset;
	[SerializeField] public Vector3 slipModeOffset;
	[SerializeField] public Vector3 sitFromPoint;
	[SerializeField] public Vector3 sitToPoint;
	[SerializeField] public float minActionTime = 5f;
	[SerializeField] public float maxActionTime = 10f;

	bool m_Skating;
	bool m_Sitting;

	public override Vector3[] GetEntryPoints()
	{
		return RevisionTurn(new[] { skateEntryPoint, sitEntryPoint });
	}

	public override bool IsBusy()
	{
		return m_Skating || m_Sitting;
	}

	public override bool IsAllBusy()
	{
		return m_Skating && m_Sitting;
	}

	public override bool IsBusyByEntryPoint(int entryPointIndex)
	{
		return entryPointIndex == 0 ? m_Skating : m_Sitting;
	}

	public override bool IsPlayingAnimation()
	{
		return IsAllBusy();
	}

	/// <summary>
	/// Frees the slot a cat held.
	/// </summary>
	public void Finish(bool useFlag)
	{
		if (useFlag)
		{
			m_Skating = false;
		}
		else
		{
			m_Sitting = false;
		}
	}

	protected override DecopartsManager.Param IsUsable(Character chara)
	{
		Vector3 charaDist = chara.transform.localPosition - transform.localPosition;
		for (int i = 0; i < 2; i++)
		{
			bool skate = i == 0;
			if (IsBusyByEntryPoint(i))
			{
				continue;
			}
			Vector3 entryPoint = RevisionTurn(skate ? skateEntryPoint : sitEntryPoint);
			if ((entryPoint - charaDist).sqrMagnitude > ENTRY_DISTANCE_LIMIT_SQR)
			{
				continue;
			}
			if (skate)
			{
				m_Skating = true;
			}
			else
			{
				m_Sitting = true;
			}
			return CreateParam(CharacterState.Decoparts_IcePond, new RoutineParam
			{
				entryPoint = entryPoint,
				exitPoint = RevisionTurn(exitPoint),
				isSkateMode = skate,
				skateFromPoint = RevisionTurn(skateFromPoint),
				skateToPoint = RevisionTurn(skateToPoint),
				tumbleModeOffset = tumbleModeOffset,
				slipModeOffset = slipModeOffset,
				sitFromPoint = RevisionTurn(sitFromPoint),
				sitToPoint = RevisionTurn(sitToPoint),
				minActionTime = minActionTime,
				maxActionTime = maxActionTime,
				useFlag = skate,
			});
		}
		return null;
	}
}
