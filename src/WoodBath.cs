/*
 * A bath decoration with several seats sharing one entry point, where sits[i] marks seat i as
 * taken. IsUsable picks the first free seat for a nearby character, marks it, and returns a
 * routine carrying that seat's index, which Finish(index) frees later. Stair and exit points are
 * shifted in z by a per-seat offset.
 */
using System.Linq;
using UnityEngine;

public class WoodBath : DecopartsManager
{
	#region INFO

	public class RoutineParam
	{
		public int		index;
		public Vector3 entryPoint;
		public Vector3 stairPoint;
		public Vector3 sitPoint;
		public Vector3 exitPoint;
		public float sitTime;
		public float stayPointReachTime;
		public float stayAnimTime;

		public GameObject ripple;
		public Vector3 ripplePoint;
		public Vector3 ripplePoint1;
	}

	#endregion

	#region SERIALIZE
	
	[SerializeField] private Vector3 m_EntryPoint;

	[SerializeField] private Vector3 m_StairPoint;

	[SerializeField] private Vector3 m_StayPoint;

	[SerializeField] private float m_ThresholdPointReachTime = 00.05f;

	[SerializeField] private Vector3[] sitPoints;

	[SerializeField] private float m_SitTime = 00.05f;

	[SerializeField] private Vector3 m_ExitPoint;
	
	[SerializeField] private CharacterState changeState = CharacterState.Decoparts_WoodBath;
	
	[SerializeField] private GameObject m_Ripple;
	[SerializeField] private Vector3 m_RipplePoint;
	[SerializeField] private Vector3 m_RipplePoint1;
	[SerializeField] private float[] offsetOfEachChara;		// キャラごとのOffset
	
	#endregion

	#region COMPONENT

	private bool[] sits;

	#endregion

	public override Vector3[] GetEntryPoints()
	{
		return this.RevisionTurn(new Vector3[]{ this.m_EntryPoint, });
	}

	public override bool IsBusy()
	{
		for (int i = 0; i < this.sitPoints.Length; ++i) {
			if (this.sits[i])	return true;
		}
		
		return false;
	}

	public override bool IsAllBusy()
	{
		for (int i = 0; i < this.sitPoints.Length; ++i) {
			if (!this.sits[i])	return false;
		}
		
		return true;
	}

	/// <summary>
	/// Since there is a single entry point, the index is ignored and the entry counts as busy only
	/// once every seat is taken.
	/// </summary>
	public override bool IsBusyByEntryPoint(int i)
	{
		return IsAllBusy();
	}


	public override bool IsPlayingAnimation()
	{
		return IsAllBusy();
	}
	
	public void	Finish(int n)
	{
		this.sits[n] = false;
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		// The array is sized here from sitPoints, so the seat count is fixed once Awake runs.
		this.sits = new bool[this.sitPoints.Length];
	}

	private Vector3 AdjustPos(Vector3 pos, int index) {
		float z = 0.0f;
		// Seats beyond offsetOfEachChara get no shift; for example, offsets {0, 0.1} give seat 2 a
		// z shift of 0.
		if (index < offsetOfEachChara.Length) {
			z = offsetOfEachChara.ElementAtOrDefault(index);
		}
		pos.z += z;
		return pos;
	}
	
	protected override DecopartsManager.Param IsUsable(Character chara)
	{
		if (IsAllBusy()) {
			return null;
		}

		Vector3	charaDist = chara.transform.localPosition - this.transform.localPosition;
		Vector3	entryPoint = this.RevisionTurn(this.m_EntryPoint);

		for (int i = 0; i < this.sitPoints.Length; ++i) {
			if (this.sits[i]) continue;
			
			// The entry point is the same for every seat, so a character out of range fails at the
			// first free seat without reserving anything.
			if ((entryPoint - charaDist).sqrMagnitude > ENTRY_DISTANCE_LIMIT_SQR) {
				return null;
			}

			this.sits[i]	= true;
			RoutineParam param = new RoutineParam();
	
			Vector3 stairPoint = AdjustPos(this.m_StairPoint, i);
			Vector3 exitPoint  = AdjustPos(this.m_ExitPoint, i);
		
			param.index = i;
			param.entryPoint = entryPoint;
			param.stairPoint = this.RevisionTurn(stairPoint);
			param.sitPoint = this.RevisionTurn(this.sitPoints[i]);
			
			param.exitPoint = this.RevisionTurn(exitPoint);
			param.sitTime = this.m_SitTime;

			param.ripple = this.m_Ripple;
			param.ripplePoint = this.m_RipplePoint;
			param.ripplePoint1 = this.m_RipplePoint1;

			return this.CreateParam(this.changeState, param);
		}
			
		return null;
	}

	public bool IsAnimating()
	{
		return GetComponent<Animation>().isPlaying;
	}


}
