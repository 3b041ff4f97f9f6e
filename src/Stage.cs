/*
 * Gathers nearby characters into performers and visitors on a stage decoration, and runs an
 * endless coroutine that does the following: it draws a performance from a reshuffled list,
 * summons characters until every start point has a waiting performer, starts the show, and then
 * cheers, encores or sends the crowd away. Performer indices are positions in the performers list.
 * Visitor slots move between a free and an occupied linked list, and each slot's index selects a
 * wait point in the current visitor layout. Character states call the Assign and Release methods,
 * and the coroutine sets nextPerformance and nowPerformance, which decide what may be assigned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class Stage : DecopartsManager
{

	[SerializeField] private Vector3 lookPoint;
	[SerializeField] private Vector3 visitorsCenter;
	[SerializeField] public Vector3[] entryPoints;
	/// <summary>
	/// Visitor layouts; visitorDefineIndex picks one by comparing the visitor count with each
	/// entry's waitPoints length.
	/// </summary>
	[SerializeField] public VisitorDefine[] visitorDefines;
	[SerializeField] public Vector3[] performerWaitingPoint;
	[SerializeField] public Vector3[] perfomerInRoute;
	[SerializeField] public Vector3[] perfomerOutRoute;
	[SerializeField] public Vector3[] perfomerLastPoint;
	[SerializeField] public Vector3[] perfomerRepeatRoute;
	[SerializeField] public GameObject[] micstands;
	[SerializeField] public Vector3 micstandOffset;

	[Serializable]
	public class VisitorDefine
	{
		public Vector3[] waitPoints;

		[System.NonSerialized]
		[HideInInspector]
		public Vector3[] waitPointsOnGame;
	}

	[SerializeField]
	public float minVisitorActionInterval = 3f;

	[SerializeField]
	public float maxVisitorActionInterval = 5f;

	private Vector3 lookPointOnGame;

	private Vector3 visitorCenterOnGame;

	[SerializeField]
	public Performance[] performances;

	/// <summary>
	/// Copy of performances consumed in order by _GetRandomPerformance; selectedPerformance is the
	/// next position to draw.
	/// </summary>
	private List<Performance> shufflePerfomances;
	private int selectedPerformance;

	[Serializable]
	public class Performance
	{
		public string name;
		public Vector3[] startPoint;
		public int loopCount;
		public List<PerformerAction> firstActions;
		public List<PerformerAction> loopActions;
		public List<PerformerAction> lastActions;
		public List<PerformerAction> singerFirstActions;
		public List<PerformerAction> singerLoopActions;
		public List<PerformerAction> singerLastActions;
		public bool enabledBgm;
		public SoundManager.SE playBGM;
		public bool[] singer;
		public bool[] micstandEnable;
	}

	/// <summary>
	/// Non-null while performers are being gathered for it; cleared when the show starts so
	/// AssignPerformer stops accepting.
	/// </summary>
	private Performance nextPerformance;
	/// <summary>
	/// Non-null from the start of a show until its cheer and exit phase ends; it blocks
	/// AssignPerformer and freezes visitor layout shrinking.
	/// </summary>
	private Performance nowPerformance;


	[Serializable]
	public class PerformerAction : ICloneable
	{
		public CharaAnime anime;
		public bool left;
		public int loopCount = 1;


		public object Clone()
		{
			// Shallow copy: fields of reference type are shared with the source.
			return MemberwiseClone();
		}
	}

	public bool EntryPerformer;
	/// <summary>
	/// Caps visitorList in AssignVisitor, both summon methods and the layout growth loop of
	/// _ResizeVisitor.
	/// </summary>
	[SerializeField] private int maxVisitor = 28;

	[SerializeField] private float summonPerfoermerInterval = 1;
	List<Performer> performers = new List<Performer>();
	/// <summary>
	/// Each Visitor owns one node that is moved between these two lists, so a slot keeps its object
	/// and index across reuse.
	/// </summary>
	LinkedList<Visitor> freeVisitorList = new LinkedList<Visitor>();
	LinkedList<Visitor> visitorList = new LinkedList<Visitor>();

	private int visitorDefineIndex;

	private class VisitorCompare : Comparer<Visitor>
	{
		public override int Compare(Visitor x, Visitor y)
		{
			// Ascending by slot index; used to compact occupied slots while keeping their order.
			return x.index - y.index;
		}
	}

	public override Vector3[] GetEntryPoints()
	{
		return RevisionTurn(entryPoints);
	}

	public override bool IsBusy()
	{
		return false;
	}

	public override bool IsAllBusy()
	{
		return false;
	}
	public override bool IsPlayingAnimation()
	{
		return false;
	}

	public override bool IsBusyByEntryPoint(int entryPointIndex)
	{
		return false;
	}

	public override bool IsAnimationEnable()
	{
		// Only true while no performer is assigned.
		return performers.Count <= 0;
	}

	protected override void Awake()
	{
		base.Awake();
		_ResetPoints();
		shufflePerfomances = new List<Performance>(performances);
		// Starting at Count makes the first _GetRandomPerformance call reshuffle before drawing.
		selectedPerformance = shufflePerfomances.Count;

		for (int i = 0; i < micstands.Length; ++i)
		{
			// The array length decides how many children named micstand0, micstand1, ... are
			// looked up; scale zero keeps each hidden until SetActiveMicstand shows it.
			var trans = transform.FindChild("micstand" + i);
			micstands[i] = trans.gameObject;
			trans.localScale = Vector3.zero;
		}
	}

	protected override void OnChangePosition()
	{
		_ResetPoints();
	}
	protected override void OnChangeTurn()
	{
		_ResetPoints();
	}

	private void _ResetPoints()
	{
		foreach (var visitDefine in visitorDefines)
		{
			var waitPoints = visitDefine.waitPoints;
			if (visitDefine.waitPointsOnGame == null || visitDefine.waitPointsOnGame.Length < waitPoints.Length)
			{
				// Reusing an array that is long enough avoids allocating on every move or turn.
				visitDefine.waitPointsOnGame = new Vector3[waitPoints.Length];
			}

			var waitPointsOnGame = visitDefine.waitPointsOnGame;
			for (int i = 0; i < waitPoints.Length; ++i)
			{
				var point = waitPoints[i];
				// Depth is shifted by 0.3 of the height before converting, e.g. local (1, 2, 0)
				// becomes (1, 2, 0.6).
				point.z = point.z + point.y * 0.3f;
				waitPointsOnGame[i] = TransformPoint(point);
			}

		}

		lookPointOnGame = TransformPoint(lookPoint);
		visitorCenterOnGame = TransformPoint(visitorsCenter);

	}

	public Vector3 GetLookPoint()
	{
		return lookPointOnGame;
	}


	public int GetVisitors()
	{
		return visitorList.Count;
	}

	public List<Performer> GetPerformers()
	{
		return performers;
	}

	public bool ExistVisitor()
	{
		return visitorList.Count > 0;
	}

	public Vector3 GetVisitorCenter()
	{
		return visitorCenterOnGame;
	}

	public override void TapAction()
	{
		// Only a stage whose object carries this exact name reacts to taps; Random.Range with ints
		// excludes the upper bound, so cases 0 to 12 cover every result and default is never
		// reached.
		if (this.transform.name == "FUNASSYISTAGE")
		{
			switch (UnityEngine.Random.Range(0, 13))
			{
				case 0:
					EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi01, -1);
					break;
				case 1:
					EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi02, -1);
					break;
				case 2:
					EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi03, -1);
					break;
				case 3:
					EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi04, -1);
					break;
				case 4:
					EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi05, -1);
					break;
				case 5:
					EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi06, -1);
					break;
				case 6:
					EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi07, -1);
					break;
				case 7:
					EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi08, -1);
					break;
				case 8:
					EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi09, -1);
					break;
				case 9:
					EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi10, -1);
					break;
				case 10:
					EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi11, -1);
					break;
				case 11:
					EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi12, -1);
					break;
				case 12:
					EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi13, -1);
					break;
				default:
					break;
			}
		}
	}

	public void PlaySE()
	{
		if (this.transform.name == "FUNASSYISTAGE")
		{
			// Same name check as TapAction, choosing among three of those sounds.
			switch (UnityEngine.Random.Range(0, 3))
			{
				case 0:
					EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi01, -1);
					break;
				case 1:
					EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi11, -1);
					break;
				case 2:
					EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Funassyi12, -1);
					break;
				default:
					break;
			}
		}
	}

	void Start()
	{
		StartCoroutine(_Routine());
	}

	public GameObject SetActiveMicstand(Performer performer)
	{
		var index = performer.index;
		// The micstandEnable bound is only checked while a performance runs; with none, nextActive
		// is false.
		if (micstands.Length <= index ||
			(nowPerformance != null && nowPerformance.micstandEnable.Length <= index))
		{
			return null;
		}
		var micstand = micstands[index];
		bool nextActive = nowPerformance != null && nowPerformance.micstandEnable[index];
		// A scale above 0.01 counts as shown, because hiding works by scaling to zero.
		bool nowActive = micstand.transform.localScale.x > 0.01f;

		// Hiding is not done here; a shown stand that should be hidden is returned unchanged for
		// the caller to pass to SetInactiveMicstand.
		if (nowActive == nextActive)
		{
			return micstand;
		}

		if (nextActive)
		{
			// Placed at this performer's start point plus the shared offset, turned with the
			// stage.
			micstand.transform.localPosition = RevisionTurn(nowPerformance.startPoint[index] + micstandOffset);
			micstand.GetComponent<Animation>().Play("MicstandShow");
		}

		return micstand;
	}

	public void SetInactiveMicstand(GameObject micstand)
	{
		if (micstand == null)
		{
			return;
		}
		var anim = micstand.GetComponent<Animation>();

		bool nowplaying = anim.IsPlaying("MicstandShow");

		// A stand still playing its show animation may have near zero scale, so it is hidden as
		// well.
		bool active = micstand.transform.localScale.x > 0.01f
			|| nowplaying;

		if (active)
		{
			anim.Play("MicstandHide");
		}
	}

	IEnumerator _Routine()
	{
		// The local variable, not nextPerformance, is what finally starts; both hold the same
		// object until the show begins.
		var performance = _SetNextPerformance();

		while (true)
		{
			while (objManager == null || objManager.IsFixed() == false)
			{
				yield return null;
			}

			// Idles while nobody is at the stage.
			while (visitorList.Count == 0 && performers.Count == 0)
			{
				yield return null;
			}

			// Gathering loop; _IsAll is false with no performers, so an empty list keeps it
			// running.
			while (performers.Count < performance.startPoint.Length || !_IsAllWait())
			{

				if (visitorList.Count == 0 && performers.Count == 0)
				{
					performance = _SetNextPerformance();
					// Everyone left, so a new performance is drawn and control jumps to the bottom
					// of the outer loop, restarting from the fixed check.
					goto ENTRY;
				}

				var summonInterval = 0f;

				// Three summon attempts two seconds apart, about six seconds, before pulling in
				// visitors.
				for (int i = 0; i < 3; ++i)
				{
					_SummonPerformer();
					yield return new WaitForSeconds(2f);
				}

				_SummonVisitor();

				while (performers.Count < performance.startPoint.Length || !_IsAllWait())
				{
					if (visitorList.Count == 0 && performers.Count == 0)
					{
						performance = _SetNextPerformance();
						goto ENTRY;
					}


					// Time accumulates and the interval is subtracted, so the remainder carries
					// over: with interval 1 and 0.4 s frames, a summon fires once the total
					// reaches 1.2, leaving 0.2.
					if (summonInterval > summonPerfoermerInterval)
					{
						_SummonPerformer();

						summonInterval -= summonPerfoermerInterval;
					}

					summonInterval += Time.deltaTime;

					yield return null;
				}


				// Gives characters still heading here up to eight seconds to arrive; the outer
				// condition is then checked again, so a performer leaving meanwhile restarts the
				// summoning.
				var wait = 8f;
				while (GetGotoDecopartsChara() > 0 && wait > 0)
				{
					wait -= Time.deltaTime;
					yield return null;
				}
			}

			// Clearing nextPerformance makes IsMaxPerformer true and FullPerformer false, so no
			// one new is summoned or assigned during the show.
			nextPerformance = null;
			nowPerformance = performance;

			_StartPerformance(performance);
			_SummonVisitor();


			// The show lasts while every performer is Running or Wait.
			CharacterState_Decoparts_StagePerfomer.yn performanceState =
					CharacterState_Decoparts_StagePerfomer.yn.Running
					| CharacterState_Decoparts_StagePerfomer.yn.Wait
			;

			// Snapshot of the states, taken so performers released later are still waited on at
			// the end.
			var performerStates = performers.Select(performer => performer.state).ToList();

			// Aborting only applies when the show began with visitors present.
			bool existVisitor = visitorList.Count > 0;
			while (_IsAll(performanceState))
			{
				if (existVisitor && visitorList.Count == 0)
				{
					//visitor zero, then abort performer.
					_AbortPerformance();
					break;
				}

				yield return null;
			}

			// Integer range 0 to 99, so 70 of 100 values give an encore.
			bool encore = UnityEngine.Random.Range(0, 100) < 70;

			if (encore)
			{
				_EncorePerformer();
			}

			if (!IsPerformerAbort() && objManager.IsFixed())
			{
				// Cheering runs for six to eight seconds, is skipped after an abort, and stops
				// early if the stage stops being fixed.
				var gladTime = UnityEngine.Random.Range(6f, 8f);
				for (float t = 0f; t < gladTime && objManager.IsFixed(); t += Time.deltaTime)
				{
					PlayCheerSE();
					ActionVisitor(VisitorAction.Glad, 0.5f);
					yield return null;
				}
			}

			if (!encore)
			{
				// Without an encore, visitors quit and the loop waits for every snapshotted
				// performer to reach its quit state; with an encore, visitors stay for the next
				// show.
				_ExitVisitor();

				while (!performerStates.All(state => state.QuitState))
				{
					yield return null;
				}
			}

			nowPerformance = null;

			performance = _SetNextPerformance();
		// Target of the goto jumps, placed just before the outer loop repeats.
		ENTRY: { }
		}
	}

	private Performance _SetNextPerformance()
	{
		return nextPerformance = _GetRandomPerformance();
	}

	public void PlayStageBGM()
	{
		if (nowPerformance == null || !nowPerformance.enabledBgm)
		{
			return;
		}
		// Copies the show's BGM into the inherited bgm field that PlayBGM uses.
		this.bgm = nowPerformance.playBGM;
		this.PlayBGM();
	}


	public void StopStageBGM()
	{
		if (nowPerformance == null || !nowPerformance.enabledBgm)
		{
			return;
		}

		this.StopBGM();
	}

	/// <summary>
	///  該当キャラの鳴き声
	/// </summary>
	public void PlayCheerSE()
	{
		if (!objManager.IsFixed() || visitorList.Count == 0)
		{
			return;
		}

		SoundManager.SE[] seLevel = new SoundManager.SE[] { SoundManager.SE.CatVoice1, SoundManager.SE.CatVoice2, SoundManager.SE.CatVoice3, SoundManager.SE.CatVoice4, SoundManager.SE.CatVoice5 };
		var se = seLevel[UnityEngine.Random.Range(0, seLevel.Length)];

		SoundManager soundManager = EL_Singleton<SoundManager>.GetInstance();
		// Skipping a sound that is already playing keeps the per-frame calls from the cheer loop
		// from stacking.
		if (!soundManager.IsPlayingSE(se))
		{
			soundManager.Play(se, -1);
		}
	}

	private Performance _GetRandomPerformance()
	{
		// Once every entry has been drawn, the list is reshuffled and drawing restarts, so with
		// three performances each plays once per three draws.
		if (shufflePerfomances.Count <= selectedPerformance)
		{
			ArrayUtility_.Shuffle(shufflePerfomances);
			selectedPerformance = 0;
		}

		return shufflePerfomances[selectedPerformance++];
	}

	public bool NowPerformance
	{
		get
		{
			return nowPerformance != null;
		}
	}

	private void _EncorePerformer()
	{
		foreach (var performer in performers)
		{
			performer.state.Encore();
		}
	}

	public Performer AssignPerformer(Character chara, CharacterState_Decoparts_StagePerfomer state)
	{
		if (nowPerformance != null)
		{
			return null;
		}

		// Refused once the next performance has a performer for every start point; the new index
		// is the list position.
		if (nextPerformance == null || nextPerformance.startPoint.Length <= performers.Count)
		{
			return null;
		}

		var performer = new Performer();
		performer.state = state;
		performer.chara = chara;
		performer.index = performers.Count;
		performers.Add(performer);
		return performer;
	}
	public void NotifyLeave(CharacterState_Decoparts_StagePerfomer state)
	{
		foreach (var performer in performers)
		{
			if (performer.state != state)
			{
				// Every other performer is told who left; the leaver itself is skipped.
				performer.state.NotifyLeave(state);
			}
		}
	}


	public void ReleasePerformer(Performer performer)
	{
		performers.Remove(performer);

		// Renumbers so indices stay 0 to Count-1 and keep matching wait and start points, e.g.
		// removing index 1 of three turns index 2 into 1.
		for (int i = 0; i < performers.Count; ++i)
		{
			performers[i].index = i;
		}
	}

	private void _StartPerformance(Performance performance)
	{
		foreach (var performer in performers)
		{
			performer.state.StartPerformance(performance);
		}

		EntryPerformer = true;
	}

	private void _AbortPerformance()
	{
		foreach (var performer in performers)
		{
			performer.state.AbortPerformance = true;
		}
	}

	public bool IsPerformerAbort()
	{
		if (nowPerformance == null)
		{
			return false;
		}

		// False outside a show, even if a flag is still set.
		return performers.Any(perfoermer => perfoermer.state.AbortPerformance);
	}

	public bool IsAllStandby()
	{
		return _IsAll(
			  CharacterState_Decoparts_StagePerfomer.yn.Exit | CharacterState_Decoparts_StagePerfomer.yn.Quited
		);
	}

	private bool _IsAllWait()
	{
		return _IsAll(CharacterState_Decoparts_StagePerfomer.yn.Wait);
	}

	private bool _Any(CharacterState_Decoparts_StagePerfomer.yn state)
	{
		if (performers.Count == 0)
		{
			return false;
		}
		// Exact equality, unlike the bitmask test in _IsAll.
		return performers.Any(performer => performer.state.PerformerState == state);
	}

	private bool _IsAll(CharacterState_Decoparts_StagePerfomer.yn state)
	{
		if (performers.Count == 0)
		{
			return false;
		}

		// Each performer must share at least one flag bit with the mask; unlike LINQ All, an empty
		// list gives false.
		return performers.All(performer => (performer.state.PerformerState & state) != 0);
	}

	public Vector3 GetPerformerWaitPoint(Performer performer)
	{
		return TransformPoint(performerWaitingPoint[performer.index]);
	}

	public bool FullPerformer(Performer performer)
	{
		if (nextPerformance == null)
		{
			return false;
		}

		// True when this performer's index has no start point in the coming performance.
		return nextPerformance.startPoint.Length <= performer.index;
	}

	public bool IsSinger(Performer performer)
	{
		if (nowPerformance == null || nowPerformance.singer == null || nowPerformance.singer.Length <= performer.index)
		{
			return false;
		}

		return nowPerformance.singer[performer.index];
	}

	public enum VisitorAction
	{
		None,
		Glad,
		AngryOrHeartBroken
	}
	private void ActionVisitor(VisitorAction action, float period)
	{
		// One target time is computed for the whole crowd; slots without a state are skipped.
		var afterTime = GameController.GetAfterTime(period);
		foreach (var visitor in visitorList)
		{
			if (visitor.state != null)
			{
				visitor.state.Action(action, afterTime);
			}
		}

	}


	private LinkedListNode<Visitor> _CreateVisitor(int index)
	{
		var visitor = new Visitor();
		visitor.index = index;
		// The visitor keeps its own node so Release can move it between lists without searching.
		visitor.node = new LinkedListNode<Visitor>(visitor);
		return visitor.node;
	}

	private void _ResetVisitorIndex()
	{
		var count = visitorDefines[visitorDefineIndex].waitPoints.Length;
		// Occupied plus free slots must equal the layout's wait point count.
		var visitorListCount = visitorList.Count + freeVisitorList.Count;

		if (visitorListCount == count)
		{
			return;
		}
		if (visitorListCount < count)
		{
			// Growing only appends free slots with the next indices, so occupied indices stay
			// unchanged.
			for (int i = visitorListCount; i < count; ++i)
			{
				freeVisitorList.AddLast(_CreateVisitor(i));
			}
			return;
		}


		// Shrinking compacts occupied slots to 0..n-1 in their old order and rebuilds the free
		// list from n; e.g. visitors at 1, 5 and 6 in a layout shrinking to 4 become 0, 1 and 2,
		// with slot 3 free.
		var sortedVisitorList = new Visitor[visitorList.Count];
		int sortedIndex = 0;
		foreach (var visitor in visitorList)
		{
			sortedVisitorList[sortedIndex++] = visitor;
		}
		Array.Sort(sortedVisitorList, new VisitorCompare());

		for (int i = 0; i < sortedVisitorList.Length; ++i)
		{
			sortedVisitorList[i].index = i;
		}

		freeVisitorList.Clear();
		for (int i = sortedVisitorList.Length; i < count; ++i)
		{
			freeVisitorList.AddLast(_CreateVisitor(i));
		}
	}

	public Visitor AssignVisitor(Character chara, CharacterState_Decoparts_Stage state)
	{
		var visitorCount = visitorList.Count;
		if (maxVisitor <= visitorCount)
		{
			return null;
		}

		// The first visitor always starts from the smallest layout.
		if (visitorCount == 0)
		{
			visitorDefineIndex = 0;
			_ResetVisitorIndex();
		}
		else
		{
			_ResizeVisitor();
		}

		// The first free node decides which wait point the new visitor takes.
		var list = freeVisitorList.First;

		freeVisitorList.RemoveFirst();
		visitorList.AddLast(list);

		list.Value.chara = chara;
		list.Value.state = state;
		return list.Value;
	}

	public void ReleaseVisitor(Visitor visitor)
	{
		if (visitor != null)
		{
			var visitorNode = visitor.node;

			visitor.state = null;
			visitor.chara = null;
			visitorList.Remove(visitorNode);
			freeVisitorList.AddLast(visitorNode);

			// A departure may shrink the layout, renumbering the remaining visitors.
			_ResizeVisitor();
		}
	}

	private void _ResizeVisitor()
	{
		var visitorCount = visitorList.Count;
		var index = visitorDefineIndex;

		if (nowPerformance == null)
		{
			// Shrinking is skipped during a show so visitors do not change places mid-performance;
			// it steps down while the smaller layout still holds everyone.
			while (visitorDefineIndex > 0 && visitorCount <= visitorDefines[visitorDefineIndex - 1].waitPoints.Length)
			{
				--visitorDefineIndex;
			}
		}
		// Grows while the layout is full, leaving room for the next arrival, unless the crowd is
		// at maxVisitor.
		while (visitorDefines[visitorDefineIndex].waitPoints.Length <= visitorCount && visitorCount < maxVisitor)
		{
			++visitorDefineIndex;
		}

		if (index != visitorDefineIndex)
		{
			_ResetVisitorIndex();
		}
	}

	public void _ExitVisitor()
	{
		foreach (var visitor in visitorList)
		{
			visitor.state.Quit();
		}
	}

	public Vector3 GetVisitorPosition(Visitor visitor)
	{
		// Depends on the current layout, so the result can change after _ResetVisitorIndex
		// renumbers slots.
		return visitorDefines[visitorDefineIndex].waitPointsOnGame[visitor.index];
	}

	private void _SummonVisitor()
	{
		if (maxVisitor <= visitorList.Count)
		{
			return;
		}

		// Characters already serving as visitors or performers are excluded; those found are sent
		// here without a target point.
		var charas = CatController.GetNearFreeWalkCat(transform.localPosition, 64,
																	visitorList.Select(visitor => visitor.chara)
																	.Union(performers.Select(performer => performer.chara))
																	.ToArray());

		foreach (var chara in charas)
		{
			chara.ChangeState(CharacterState.GotoDecoparts, new CharacterState_GotoDecoparts.em(objManager));
		}
	}
	private void _SummonPerformer()
	{
		if (IsMaxPerformer() || objManager == null || objManager.IsFixed() == false)
		{
			return;
		}

		// Random.Range with ints gives 2 or 3 as the second argument.
		var charas = CatController.GetNearFreeWalkCat(transform.localPosition,
													UnityEngine.Random.Range(2, 4),
													   visitorList.Select(visitor => visitor.chara)
													.Union(performers.Select(performer => performer.chara))
													.ToArray()
													);
		if (charas.Length <= 0)
		{
			if (performers.Count >= nextPerformance.startPoint.Length)
			{
				return;
			}
			// With nobody free nearby and slots still open, current visitors become performer
			// candidates.
			charas = visitorList.Select(visitor => visitor.chara).ToArray();
			if (charas.Length <= 0)
			{
				return;
			}
		}

		var current_performer_count = performers.Count;
		// Open slots clamped to zero, e.g. 3 candidates, 4 start points and 2 performers give 2,
		// sent to waiting points 2 and 3.
		var assign_count = Mathf.Max(0, Mathf.Min(charas.Length, nextPerformance.startPoint.Length - current_performer_count));

		for (int i = 0; i < assign_count; ++i)
		{
			// performerWaitingPoint needs at least as many entries as the performance's
			// startPoint.
			var point = RevisionTurn(performerWaitingPoint[i + current_performer_count]);
			charas[i].ChangeState(CharacterState.GotoDecoparts, new CharacterState_GotoDecoparts.em(objManager, point));
		}

		if (visitorList.Count < maxVisitor)
		{
			// Candidates beyond the open slots join as visitors if there is room.
			for (int i = assign_count; i < charas.Length; ++i)
			{
				charas[i].ChangeState(CharacterState.GotoDecoparts, new CharacterState_GotoDecoparts.em(objManager));
			}
		}
	}

	private bool IsMaxPerformer()
	{
		// No pending performance means summoning stops, as during a show.
		if (nextPerformance == null)
			return true;

		return performers.Count >= nextPerformance.startPoint.Length;
	}

	protected override DecopartsManager.Param IsUsable(Character chara)
	{
		if (IsAllBusy())
		{
			return null;
		}

		// Only characters with no state or already heading to a decoration qualify.
		if (chara.CurrentState != null && chara.CurrentState.State != CharacterState.GotoDecoparts)
		{
			return null;
		}


		// The character's offset from the stage is turned into the stage's own layout space before
		// comparing.
		var charaPoint = RevisionTurn(chara.transform.localPosition - transform.localPosition);

		// Performer waiting points are searched before entry points, so a character near both
		// becomes a performer.
		var findPoints = new[] { performerWaitingPoint, entryPoints };
		var states = new[] { CharacterState.Decoparts_StagePerfomer, CharacterState.Decoparts_Stage };
		for (int i = 0; i < findPoints.Length; ++i)
		{
			var points = findPoints[i];
			if (points == null)
			{
				continue;
			}
			foreach (var point in points)
			{
				if ((point - charaPoint).sqrMagnitude > ENTRY_DISTANCE_LIMIT_SQR)
				{
					continue;
				}

				return CreateParam(states[i], new RoutineParam());
			}
		}

		return null;
	}

	[Serializable]
	public class RoutineParam
	{

		public Visitor visitor;
	}

	public class Performer
	{
		public CharacterState_Decoparts_StagePerfomer state;
		public Character chara;
		/// <summary>
		/// Position in the performers list, kept in step by ReleasePerformer.
		/// </summary>
		public int index;

	}
	public class Visitor
	{
		public LinkedListNode<Visitor> node;
		/// <summary>
		/// Wait point index in the current visitor layout.
		/// </summary>
		public int index;
		public Character chara;
		public CharacterState_Decoparts_Stage state;
	}
	public class PerformerParam
	{
		public Vector3 point;
	}
}
