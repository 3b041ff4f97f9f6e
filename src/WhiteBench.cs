/*
 * A bench decoration that seats characters and tracks occupancy in the bit mask m_Sits, where bit
 * i marks entry point i as taken. IsUsable reserves bits and returns a sit or sleep routine for a
 * nearby character. Finish clears the same mask when the routine ends, so callers must pass back
 * the useMask they received.
 */
using UnityEngine;

public class WhiteBench : DecopartsManager
{
	#region INFO

	public class RoutineParam
	{
		public Vector3 entryPoint;
		public Vector3 sitPoint;
		public Vector3 sleepPoint;
		public float sitTime;
		public float sitStartTiming;
		public bool sleep;
		public int useMask;
		public float minActionTime;
		public float maxActionTime;
	}
	
	#endregion

	#region SERIALIZE	
	
	[SerializeField] private CharacterState changeState = CharacterState.Decoparts_Bench;
	[SerializeField] private Vector3[] entryPoints;
	[SerializeField] private float sitTime = 0.8f;
	[SerializeField] private float sitStartTimiing = 0.7f;
	[SerializeField] private float sideSitTime = 0.8f;
	[SerializeField] private float sideSitStartTiming = 0.7f;
	[SerializeField] private Vector3[] sitPoints;
	[SerializeField] private Vector3 sleepPoint;
	[SerializeField] private float minSitTime = 5.0f;
	[SerializeField] private float maxSitTime = 10.0f;
	[SerializeField] private float minSleepTime = 10.0f;
	[SerializeField] private float maxSleepTime = 15.0f;
	[SerializeField] private bool isSleep = true;
	
	#endregion
	
	#region COMPONENT

	private int m_Sits;

	#endregion

	public override Vector3[] GetEntryPoints()
	{
		return this.RevisionTurn(this.entryPoints);
	}

	public override bool IsBusy()
	{
		return (this.m_Sits != 0);
	}
	
	public override bool IsAllBusy()
	{
		// With three sit points, iFull = (1 << 3) - 1 = 7, so all three low bits must be set.
		int	iFull = (1 << this.sitPoints.Length) - 1;
		return ((this.m_Sits & iFull) == iFull);
	}

	public override bool IsBusyByEntryPoint(int entryPointIndex)
	{
		return ((this.m_Sits & (1 << entryPointIndex)) != 0);		
	}
	
	public override bool IsPlayingAnimation()
	{
		return IsAllBusy();
	}

	protected override void Awake()
	{
		base.Awake();
		
		this.m_Sits = 0;
	}
			
	public void	Finish(int useMask)
	{
		this.m_Sits &= ~useMask;
	}
	
	protected override DecopartsManager.Param IsUsable(Character chara)
	{
		Vector3	charaDist = chara.transform.localPosition - this.transform.localPosition;
		for (int i = 0; i < this.entryPoints.Length; i++) {
			Vector3	entryPoint = this.RevisionTurn(this.entryPoints[i]);
			int		mask = 1 << i;
			if ((this.m_Sits & mask) != 0) continue;

			// Entry points out of range are skipped, so a farther free entry point can still match
			// later in the loop.
			if ((entryPoint - charaDist).sqrMagnitude > ENTRY_DISTANCE_LIMIT_SQR) continue;

			RoutineParam param = new RoutineParam() {
					entryPoint = entryPoint,
					useMask = mask,
			};
			
			// Sleeping is chosen only on an empty bench, when a 0-99 roll falls below the
			// character's CenterSleepOnWhiteBench. useMask -1 sets every bit, so the sleeper takes
			// the whole bench and IsAllBusy stays true until Finish(-1).
			if (this.m_Sits == 0 &&
				UnityEngine.Random.Range(0, 100) < chara.Param.CenterSleepOnWhiteBench && this.isSleep) {
				// Timings depend on whether the character entered at the middle index; for
				// example, three sit points make index 1 the center. The sit point is the middle
				// one either way.
				bool center = sitPoints.Length / 2 == i;
				param.sitStartTiming = (center) ? this.sitStartTimiing : this.sideSitStartTiming;
				param.sitTime = (center) ? this.sitTime : this.sideSitTime;
				param.sitPoint = this.RevisionTurn(this.sitPoints[this.sitPoints.Length / 2]);
				param.useMask = -1;
				param.sleep = true;
				param.sleepPoint  = this.RevisionTurn(this.sleepPoint);
				param.minActionTime = minSleepTime;
				param.maxActionTime = maxSleepTime;
			} else {
				param.sitStartTiming = this.sitStartTimiing;
				param.sitTime = this.sitTime;
				param.sitPoint = this.RevisionTurn(this.sitPoints[i]);
				param.useMask = mask;
				param.sleep = false;
				param.minActionTime = minSitTime;
				param.maxActionTime = maxSitTime;
			}
			
			this.m_Sits |= param.useMask;
			return this.CreateParam(this.changeState, param);
		}
			
		return null;
	}

}
