using UnityEngine;

/// <summary>
/// A goldfish bowl: a cat crouches by it or dozes (CharacterState_Decoparts_GoldFishBowl). Each
/// entry point leads to its own sit point; bit i of the use mask marks place i as taken.
/// </summary>
public class GoldFishBowl : DecopartsManager
{
	/// <summary>
	/// Points relative to the decoration; sleepPro is the percent chance of dozing;
	/// useMask holds a bit per place the cat takes.
	/// </summary>
	public class RoutineParam
	{
		public Vector3 entryPoint;
		public Vector3 sitPoint;
		public int sleepPro;
		public float minActionTime;
		public float maxActionTime;
		public int useMask;
	}

	[SerializeField] private Vector3[] entryPoints;
	[SerializeField] private Vector3[] sitPoints;
	[SerializeField] private int sleepPro = 30;
	[SerializeField] private float minActionTime = 5f;
	[SerializeField] private float maxActionTime = 10f;

	private int m_Uses;

	public override Vector3[] GetEntryPoints()
	{
		return RevisionTurn(entryPoints);
	}

	public override bool IsBusy()
	{
		return m_Uses != 0;
	}

	public override bool IsAllBusy()
	{
		int full = (1 << sitPoints.Length) - 1;
		return (m_Uses & full) == full;
	}

	public override bool IsBusyByEntryPoint(int entryPointIndex)
	{
		return (m_Uses & (1 << entryPointIndex)) != 0;
	}

	public override bool IsPlayingAnimation()
	{
		return IsAllBusy();
	}

	/// <summary>
	/// The cat has left; clears the bits of the places it held (as WhiteBench does).
	/// </summary>
	public void Finish(int useMask)
	{
		m_Uses &= ~useMask;
	}

	protected override DecopartsManager.Param IsUsable(Character chara)
	{
		Vector3 charaDist = chara.transform.localPosition - transform.localPosition;
		for (int i = 0; i < entryPoints.Length && i < sitPoints.Length; i++)
		{
			int mask = 1 << i;
			if ((m_Uses & mask) != 0)
			{
				continue;
			}
			Vector3 entryPoint = RevisionTurn(entryPoints[i]);
			if ((entryPoint - charaDist).sqrMagnitude > ENTRY_DISTANCE_LIMIT_SQR)
			{
				continue;
			}
			m_Uses |= mask;
			return CreateParam(CharacterState.Decoparts_GoldFishBowl, new RoutineParam
			{
				entryPoint = entryPoint,
				sitPoint = RevisionTurn(sitPoints[i]),
				sleepPro = sleepPro,
				minActionTime = minActionTime,
				maxActionTime = maxActionTime,
				useMask = mask,
			});
		}
		return null;
	}
}
