/*
 * Runs a stage decoration that gathers nearby characters as performers and visitors and loops
 * through shows. The _Routine coroutine waits until objManager reports fixed, then summons
 * performers to their wait points and visitors to the stage. Once every performer is in the Wait
 * state, it starts a randomly drawn Performance. Afterwards it cheers, may start an encore and
 * sends visitors away. Character states register and unregister through
 * AssignPerformer/ReleasePerformer and AssignVisitor/ReleaseVisitor. All of them share the
 * performers list, the two visitor slot lists, and nextPerformance (the show being gathered for)
 * and nowPerformance (the show playing).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PKidsStage : DecopartsManager {

	/// <summary>
	/// Local coordinates; _ResetPoints converts this and visitorsCenter into the scene-space copies
	/// that the getters return.
	/// </summary>
	[SerializeField]
	private Vector3 lookPoint;
	[SerializeField]
	private Vector3 visitorsCenter;
	/// <summary>
	/// Local points. IsUsable matches arriving characters against them, and GetEntryPoints returns
	/// them after RevisionTurn.
	/// </summary>
	[SerializeField]
	public Vector3[] entryPoints;
	[System.Serializable]
	public class VisitorDefine {
		public Vector3[]	waitPoints;
		/// <summary>
		/// Filled by _ResetPoints and reallocated only when missing or too short, so it can be
		/// longer than waitPoints.
		/// </summary>
		[System.NonSerialized, HideInInspector]
		public Vector3[]	waitPointsOnGame;
	}
	[SerializeField]
	public VisitorDefine[]	visitorDefines;

	/// <summary>
	/// Indexed by Performer.index. _SummonPerformer sends the next performers to these points, and
	/// IsUsable matches arrivals against them.
	/// </summary>
	[SerializeField]
	public Vector3[]		performerWaitingPoint;
	[SerializeField]
	public Vector3[]		perfomerInRoute;
	[SerializeField]
	public Vector3[]		perfomerOutRoute;
	[SerializeField]
	public Vector3[]		perfomerLastPoint;
	[SerializeField]
	public Vector3[]		perfomerRepeatRoute;

	/// <summary>
	/// Awake replaces each entry with the child named "micstand" plus its index and shrinks it to
	/// zero scale. An x scale above 0.01 counts as shown.
	/// </summary>
	[SerializeField]
	public GameObject[]		micstands;
	[SerializeField]
	public Vector3			micstandOffset;
	[SerializeField]
	public GameObject[]		lightObjects;
	[SerializeField]
	public float			lightUpFrequency;

	[System.Serializable]
	public class RoutineParam {
		public Visitor visitor;
	}

	[SerializeField]
	protected List<SoundManager.SE> m_TapSE = null;
	[SerializeField]
	protected List<SoundManager.SE> m_ActionSE = null;
	[SerializeField]
	private Renderer m_Renderer = null;

	[System.Serializable]
	public class Performance {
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
	private Vector3 lookPointOnGame;
	private Vector3 visitorCenterOnGame;
	[SerializeField]
	public Performance[] performances;
	/// <summary>
	/// Shuffle bag over performances; it is reshuffled whenever selectedPerformance runs past its
	/// end.
	/// </summary>
	private List<Performance> shufflePerfomances;
	private int				selectedPerformance;
	/// <summary>
	/// Set while performers are gathered and cleared when the show starts; AssignPerformer and
	/// IsMaxPerformer read it to decide whether more performers fit.
	/// </summary>
	private Performance		nextPerformance;
	/// <summary>
	/// Non-null only while a show runs; singer, micstand, BGM and abort queries depend on it.
	/// </summary>
	private Performance		nowPerformance;
	public bool				EntryPerformer;
	private int				visitorDefineIndex;

	/// <summary>
	/// index equals the position in performers and is renumbered on release; it selects the wait
	/// point, start point, singer flag and micstand.
	/// </summary>
	public class Performer {
		public CharacterState_Decoparts_PKidsStagePerfomer	state;
		public Character	chara;
		public int			index;
	}

	[System.Serializable]
	public class PerformerAction : System.ICloneable {
		public CharaAnime	anime;
		public bool			left;
		public int			loopCount = 1;

		/// <summary>
		/// Shallow memberwise copy of the action.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}
	}

	/// <summary>
	/// Keeps its own list node so it can move between freeVisitorList and visitorList without a
	/// search; index picks a slot in the current VisitorDefine.
	/// </summary>
	public class Visitor {
		public LinkedListNode<Visitor>				node;
		public int									index;
		public Character							chara;
		public CharacterState_Decoparts_PKidsStage	state;
	}

	public class PerformerParam {
		public Vector3 point;
	}

	public enum VisitorAction {
		None,
		Glad,
		AngryOrHeartBroken,
	}

	[SerializeField]
	public float		minVisitorActionInterval	= 3f;
	[SerializeField]
	public float		maxVisitorActionInterval	= 5f;
	/// <summary>
	/// Caps visitorList and also stops _ResizeVisitor from stepping to larger layouts.
	/// </summary>
	[SerializeField]
	private int			maxVisitor					= 28;
	/// <summary>
	/// Seconds between extra performer summons in _Routine's inner gathering loop.
	/// </summary>
	[SerializeField]
	private float		summonPerfoermerInterval	= 1.0f;

	//-------------------------------------------------

	public override Vector3[] GetEntryPoints()
	{
		return RevisionTurn(entryPoints);
	}
	/// <summary>
	/// These four queries always report not busy, so the IsAllBusy check in IsUsable never rejects
	/// a character.
	/// </summary>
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
		// Animation is allowed only while no performer is registered.
		return (performers.Count <= 0);
	}

	protected override void Awake()
	{
		base.Awake();

		_ResetPoints();

		shufflePerfomances	= new List<Performance>(performances);
		// Setting this to Count makes the first _GetRandomPerformance shuffle; with 4
		// performances, 4 <= 4 triggers the shuffle and draw 0 follows.
		selectedPerformance	= shufflePerfomances.Count;

		for (int i = 0; i < micstands.Length; i++)
		{
			// Every micstand index needs a matching child, because the result is dereferenced at
			// once.
			Transform micstand	= transform.FindChild("micstand" + i);
			micstands[i]		= micstand.gameObject;
			micstand.localScale	= Vector3.zero;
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
	/// <summary>
	/// Rebuilds all scene-space points; it runs again on position and turn changes so stored
	/// positions follow the stage.
	/// </summary>
	private void _ResetPoints()
	{
		foreach (VisitorDefine vd in visitorDefines)
		{
			Vector3[] waitPoints = vd.waitPoints;
			if ((vd.waitPointsOnGame == null) || (vd.waitPointsOnGame.Length < waitPoints.Length))
			{
				vd.waitPointsOnGame = new Vector3[waitPoints.Length];
			}

			Vector3[] waitPointsOnGame = vd.waitPointsOnGame;

			for (int i = 0; i < waitPoints.Length; i++)
			{
				Vector3 p = waitPoints[i];
				// Pushes depth by 30% of height before transforming; for example, (1, 2, 0)
				// becomes (1, 2, 0.6).
				p.z += p.y * 0.3f;
				waitPointsOnGame[i] = TransformPoint(p);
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
		return (visitorList.Count > 0);
	}
	public Vector3 GetVisitorCenter()
	{
		return visitorCenterOnGame;
	}
	/// <summary>
	/// Position in this list is each performer's index.
	/// </summary>
	private List<Performer> performers = new List<Performer>();
	/// <summary>
	/// Unused visitor slots; nodes move between this and visitorList, so their total tracks the
	/// current layout's point count.
	/// </summary>
	private LinkedList<Visitor> freeVisitorList = new LinkedList<Visitor>();
	private LinkedList<Visitor> visitorList = new LinkedList<Visitor>();

	public override void TapAction()
	{
		// Unity's integer Random.Range excludes the upper bound, so any element can be chosen;
		// m_TapSE must be non-empty.
		int index = UnityEngine.Random.Range(0, m_TapSE.Count);
		EL_Singleton<SoundManager>.GetInstance().Play(m_TapSE[index]);
	}

	public void PlayActionSE(){
		int index = UnityEngine.Random.Range(0, m_ActionSE.Count);
		// The sound plays only while the stage renderer is visible.
		if((m_Renderer != null) && m_Renderer.isVisible)
		{
			EL_Singleton<SoundManager>.GetInstance().Play(m_ActionSE[index]);
		}
	}
	
	private void Start()
	{
		// A single coroutine drives every show for the object's lifetime.
		StartCoroutine(_Routine());
	}
	/// <summary>
	/// Returns the performer's stand, or null when no stand or micstandEnable entry exists for its
	/// index. The show animation plays only when a hidden stand becomes usable, placed at its start
	/// point plus micstandOffset. Hiding is left to SetInactiveMicstand.
	/// </summary>
	public GameObject SetActiveMicstand(Performer performer)
	{
		int index = performer.index;

		if ((micstands.Length <= index) ||
			(nowPerformance.micstandEnable.Length <= index))
		{
			return null;
		}

		GameObject micstand = micstands[index];

		bool useable = (((nowPerformance != null)) && nowPerformance.micstandEnable[index]);
		bool active = (micstand.transform.localScale.x > 0.01f);

		if (active == useable) {
			return micstand;
		}

		if (useable) {
			micstand.transform.localPosition = RevisionTurn(nowPerformance.startPoint[index] + micstandOffset);
			micstand.GetComponent<Animation>().Play("MicstandShow");
		}

		return micstand;
	}
	public void SetInactiveMicstand(GameObject micstand)
	{
		if (micstand == null) {
			return;
		}

		Animation anim = micstand.GetComponent<Animation>();
		bool playing = anim.IsPlaying("MicstandShow");
		// A stand still playing its show animation counts as active even while its scale is small,
		// so a stand that is mid-appearance also gets hidden.
		bool active = (playing || (micstand.transform.localScale.x > 0.01f));

		if (active) {
			anim.Play("MicstandHide");
		}
	}

	public void SetActiveLightObject()
	{
		foreach(GameObject lightObject in lightObjects)
		{
			lightObject.SetActive(true);
		}
	}

	public void SetInactiveLightObject()
	{
		foreach(GameObject lightObject in lightObjects)
		{
			lightObject.SetActive(false);
		}
	}

	private IEnumerator _Routine()
	{
		// The first show is drawn before the loop so AssignPerformer accepts performers straight
		// away.
		Performance performance = _SetNextPerformance();

		while (true)
		{
			while ((objManager == null) || (!objManager.IsFixed()))
			{
				yield return null;
			}

			// Idles while neither visitors nor performers are registered.
			while (((visitorList.Count == 0) && (performers.Count == 0)))
			{
				yield return null;
			}

			bool retry = false;
			// Gathering continues until the show has enough performers and each is in Wait. If
			// everyone leaves, a new show is drawn and retry restarts the outer loop.
			while ((performers.Count < performance.startPoint.Length) || (!_IsAllWait()))
			{
				if (((visitorList.Count == 0) && (performers.Count == 0)))
				{
					performance = _SetNextPerformance();
					retry = true;
					break;
				}

				float summonInterval = 0f;
				// Makes three summon attempts two seconds apart, then calls visitors.
				for (int i = 0; i < 3; i++)
				{
					_SummonPerformer();
					yield return new WaitForSeconds(2);
				}
				_SummonVisitor();

				while ((performers.Count < performance.startPoint.Length) || (!_IsAllWait()))
				{
					if (((visitorList.Count == 0) && (performers.Count == 0)))
					{
						performance = _SetNextPerformance();
						retry = true;
						break;
					}

					// Accumulator keeps the remainder; with an interval of 1.0, once
					// summonInterval passes 1.0 one summon happens and 1.0 is subtracted.
					if (summonInterval > summonPerfoermerInterval)
					{
						_SummonPerformer();
						summonInterval -= summonPerfoermerInterval;
					}
					summonInterval += Time.deltaTime;

					yield return null;
				}
				if (retry)
				{
					break;
				}

				// GOTO状態が存在するとき, 指定された時間までだけ待機.
				float wait = 8.0f;
				while ((GetGotoDecopartsChara() > 0)&&(0.0f < wait))
				{
					wait -= Time.deltaTime;
					yield return null;
				}

			}
			if (retry)
			{
				continue;
			}
			// Clearing nextPerformance makes AssignPerformer and IsMaxPerformer refuse newcomers
			// during the show.
			nextPerformance = null;
			nowPerformance = performance;

			_StartPerformance(performance);
			_SummonVisitor();

			CharacterState_Decoparts_PKidsStagePerfomer.su WaitState =
				CharacterState_Decoparts_PKidsStagePerfomer.su.Standby
				| CharacterState_Decoparts_PKidsStagePerfomer.su.Wait
				| CharacterState_Decoparts_PKidsStagePerfomer.su.Sit;

			// Snapshot of the states, so the later quit check still covers performers released
			// from the list meanwhile.
			var performerStates = performers.Select((Performer performer) => { return performer.state; }).ToList();

			bool existVisitor = (visitorList.Count > 0);
			// Loops only while every performer is in Standby, Wait or Sit. It ends once one leaves
			// those states or the list empties, and aborts the show if the visitors present at
			// start have all gone.
			while (_IsAll(WaitState))
			{
				if (existVisitor && (visitorList.Count == 0))
				{
					_AbortPerformance();
					break;
				}
				yield return null;
			}

			// Range(0, 100) yields 0 to 99, so 70 of 100 values start an encore.
			bool encore = (UnityEngine.Random.Range(0, 100) < 70);
			if (encore)
			{
				_EncorePerformer();
			}

			// Cheers every frame for 6 to 8 seconds unless performers aborted; it stops early if
			// the object stops being fixed.
			if (!IsPerformerAbort() && objManager.IsFixed())
			{
				float gladTime = UnityEngine.Random.Range(6.0f, 8.0f);
				for (float t=0; t<gladTime; t+= Time.deltaTime)
				{
					if (!objManager.IsFixed())
					{
						break;
					}
					PlayCheerSE();
					ActionVisitor(VisitorAction.Glad, 0.5f);
					yield return null;
				}
			}

			// Without an encore, visitors quit and the loop waits for each snapshot performer to
			// reach QuitState; with one, the next show is drawn at once.
			if (!encore)
			{
				_ExitVisitor();

				while (!performerStates.All(state => state.QuitState))
				{
					yield return null;
				}
			}
			nowPerformance = null;
			performance = _SetNextPerformance();
		}
	}

	private Performance _SetNextPerformance()
	{
		return nextPerformance = _GetRandomPerformance();
	}

	/// <summary>
	/// Acts only for a running show with enabledBgm; turns the lights on and plays that show's BGM
	/// through the inherited bgm field.
	/// </summary>
	public void PlayStageBGM()
	{
		if ((nowPerformance == null) || (nowPerformance.enabledBgm == false)) {
			return;
		}

		SetActiveLightObject();

		this.bgm = nowPerformance.playBGM;
		PlayBGM();
	}

	public void StopStageBGM()
	{
		if ((nowPerformance == null) || (nowPerformance.enabledBgm == false)) {
			return;
		}

		SetInactiveLightObject();

		StopBGM();
	}

	public void PlayCheerSE()
	{
		// Silent unless fixed and with visitors. A voice that is still playing is skipped, so the
		// same clip is not layered.
		if ((!objManager.IsFixed()) || (visitorList.Count == 0)	)
		{
			return;
		}

		SoundManager.SE[] SE_SET = new SoundManager.SE[]
		{
			SoundManager.SE.CatVoice1,
			SoundManager.SE.CatVoice2,
			SoundManager.SE.CatVoice3,
			SoundManager.SE.CatVoice4,
			SoundManager.SE.CatVoice5
		};

		SoundManager.SE se = SE_SET[UnityEngine.Random.Range(0, SE_SET.Length)];
		SoundManager inst = EL_Singleton<SoundManager>.GetInstance();
		if (!inst.IsPlayingSE(se)){
			inst.Play(se);
		}
	}
	/// <summary>
	/// Each performance comes up once per round; with 3, after draws 0, 1 and 2 the index reaches
	/// 3, which reshuffles and resets to 0.
	/// </summary>
	private Performance _GetRandomPerformance()
	{
		if (shufflePerfomances.Count <= selectedPerformance)
		{
			ArrayUtility_.Shuffle(shufflePerfomances);
			selectedPerformance = 0;
		}
		return shufflePerfomances[selectedPerformance++];
	}

	public bool NowPerformance
	{
		get {
			return (nowPerformance != null);
		}
	}



	private void ActionVisitor(VisitorAction action, float period)
	{
		// All visitors share one fix time derived from the period; visitors without a state are
		// skipped.
		long fixTime = GameController.GetAfterTime(period);

		foreach (Visitor visitor in visitorList)
		{
			if (visitor.state != null)
			{
				visitor.state.Action(action, fixTime);
			}
		}
	}

	private void _EncorePerformer()
	{
		foreach (Performer performer in performers)
		{
			performer.state.Encore();
		}
	}

	/// <summary>
	/// Refuses during a show or when nextPerformance already has as many performers as start
	/// points; the new index is the current count.
	/// </summary>
	public Performer AssignPerformer(Character chara, CharacterState_Decoparts_PKidsStagePerfomer state)
	{
		if (nowPerformance != null)
		{
			return null;
		}
		if ((nextPerformance == null) || (nextPerformance.startPoint.Length <= performers.Count))
		{
			return null;
		}

		Performer performer = new Performer();
		performer.state = state;
		performer.chara = chara;
		performer.index = performers.Count;
		performers.Add(performer);

		return performer;
	}

	public void NotifyLeave(CharacterState_Decoparts_PKidsStagePerfomer state)
	{
		foreach (Performer performer in performers) {
			if (performer.state != state) {
				performer.state.NotifyLeave(state);
			}
		}
	}

	/// <summary>
	/// Renumbers so indices stay 0 to Count-1; removing index 1 from three makes the former index 2
	/// become 1, taking the next point.
	/// </summary>
	public void ReleasePerformer(Performer performer)
	{
		performers.Remove(performer);

		for (int i = 0; i < performers.Count; i++)
		{
			performers[i].index = i;
		}
	}
	private void _StartPerformance(Performance performance)
	{
		foreach (Performer performer in performers)
		{
			performer.state.StartPerformance(performance);
		}

		EntryPerformer = true;
	}

	private void _AbortPerformance()
	{
		foreach (Performer performer in performers)
		{
			performer.state.AbortPerformance = true;
		}
	}

	/// <summary>
	/// False without a running show even if abort flags remain set.
	/// </summary>
	public bool IsPerformerAbort()
	{
		if (nowPerformance == null) {
			return false;
		}
		else if (performers.Any(perfoermer => perfoermer.state.AbortPerformance)) {
			return true;
		}

		return false;
	}

	public bool IsAllStandby()
	{
		CharacterState_Decoparts_PKidsStagePerfomer.su StandbyState =
			CharacterState_Decoparts_PKidsStagePerfomer.su.Standby
			| CharacterState_Decoparts_PKidsStagePerfomer.su.Wait;

		return _IsAll(StandbyState);
	}
	private bool _IsAllWait()
	{
		return _IsAll(CharacterState_Decoparts_PKidsStagePerfomer.su.Wait);
	}

	private bool _Any(CharacterState_Decoparts_PKidsStagePerfomer.su state)
	{
		if (performers.Count > 0)
		{
			foreach (Performer performer in performers)
			{
				if (performer.state.PerformerState == state)
					return true;
			}
		}

		return false;
	}

	/// <summary>
	/// An empty list returns false, so an empty stage never counts as all waiting; the bitwise test
	/// lets a combined mask match any of its flags.
	/// </summary>
	private bool _IsAll(CharacterState_Decoparts_PKidsStagePerfomer.su state)
	{
		if (performers.Count == 0)
		{
			return false;
		}

		foreach (Performer performer in performers)
		{
			if ((performer.state.PerformerState & state) == 0) {
				return false;
			}
		}

		return true;
	}

	public Vector3 GetPerformerWaitPoint(Performer performer)
	{
		return TransformPoint(performerWaitingPoint[performer.index]);
	}

	/// <summary>
	/// True when the performer's index reaches past the show's start points, for example index 3
	/// with 3 start points.
	/// </summary>
	public bool FullPerformer(Performer performer)
	{
		if (nextPerformance == null) {
			return false;
		}
		return (nextPerformance.startPoint.Length <= performer.index);
	}

	public bool IsSinger(Performer performer)
	{
		if ((nowPerformance == null) ||
			(nowPerformance.singer == null) ||
			(nowPerformance.singer.Length <= performer.index))
		{
			return false;
		}
		return nowPerformance.singer[performer.index];
	}
	private LinkedListNode<Visitor> _CreateVisitor(int index)
	{
		Visitor visitor = new Visitor();
		visitor.index = index;
		visitor.node = new LinkedListNode<Visitor>(visitor);

		return visitor.node;
	}
	/// <summary>
	/// Makes the slot total match the current layout's point count. When growing, it adds free
	/// slots numbered from the current total. Otherwise it renumbers occupied slots 0 to n-1 in
	/// their old order and rebuilds the free slots from n.
	/// </summary>
	private void _ResetVisitorIndex()
	{
		int visitorPoints = visitorDefines[visitorDefineIndex].waitPoints.Length;

		int visitorNumber = (visitorList.Count + freeVisitorList.Count);
		if (visitorNumber == visitorPoints)
		{
			return;
		}

		if (visitorNumber < visitorPoints)
		{
			for (int i = visitorNumber; i < visitorPoints; i++)
			{
				freeVisitorList.AddLast(_CreateVisitor(i));
			}
		}
		else
		{
			Visitor[] list = new Visitor[visitorList.Count];
			int index = 0;

			foreach (Visitor visitor in visitorList)
			{
				list[index++] = visitor;
			}

			System.Array.Sort(list, new VisitorCompare());

			for (int i = 0; i < list.Length; i++)
			{
				list[i].index = i;
			}

			freeVisitorList.Clear();
			for (int i = list.Length; i < visitorPoints; i++)
			{
				freeVisitorList.AddLast(_CreateVisitor(i));
			}
		}
	}

	private class VisitorCompare : Comparer<Visitor>
	{
		public override int Compare(Visitor x, Visitor y)
		{
			return (x.index - y.index);
		}
	}

	/// <summary>
	/// Null at maxVisitor. The first visitor resets to layout 0; later ones may move the layout,
	/// then the first free slot is taken.
	/// </summary>
	public Visitor AssignVisitor(Character chara, CharacterState_Decoparts_PKidsStage state)
	{
		int visitors = visitorList.Count;
		if (maxVisitor <= visitors)
		{
			return null;
		}

		if (visitors == 0)
		{
			visitorDefineIndex = 0;
			_ResetVisitorIndex();
		}
		else
		{
			_ResizeVisitor();
		}

		LinkedListNode<Visitor> visitorNode = freeVisitorList.First;
		freeVisitorList.RemoveFirst();
		visitorList.AddLast(visitorNode);

		visitorNode.Value.chara = chara;
		visitorNode.Value.state = state;

		return visitorNode.Value;
	}

	/// <summary>
	/// Clears the references, returns the slot to the free list and may shrink the layout.
	/// </summary>
	public void ReleaseVisitor(Visitor visitor)
	{
		if (visitor != null)
		{
			LinkedListNode<Visitor> visitorNode = visitor.node;

			visitor.state = null;
			visitor.chara = null;

			visitorList.Remove(visitorNode);
			freeVisitorList.AddLast(visitorNode);

			_ResizeVisitor();
		}
	}

	/// <summary>
	/// Shrinks only outside a show, so positions don't shift mid-performance. For layouts of 6 and
	/// 12 points, a sixth visitor fills layout 0 and moves the index to 1.
	/// </summary>
	private void _ResizeVisitor()
	{
		int visitors = visitorList.Count;
		int prevIndex = visitorDefineIndex;

		if (nowPerformance == null)
		{
			while ((visitorDefineIndex > 0) && (visitors <= visitorDefines[visitorDefineIndex - 1].waitPoints.Length))
			{
				visitorDefineIndex--;
			}
		}
		while ((visitorDefines[visitorDefineIndex].waitPoints.Length <= visitors) && (visitors < maxVisitor))
		{
			visitorDefineIndex++;
		}

		if (prevIndex != visitorDefineIndex)
		{
			_ResetVisitorIndex();
		}
	}

	/// <summary>
	/// Only asks each visitor to quit; slots are freed when their states call ReleaseVisitor.
	/// </summary>
	public void _ExitVisitor()
	{
		foreach (Visitor visitor in visitorList)
		{
			visitor.state.Quit();
		}
	}

	public Vector3 GetVisitorPosition(Visitor visitor)
	{
		return visitorDefines[visitorDefineIndex].waitPointsOnGame[visitor.index];
	}


	/// <summary>
	/// Calls free characters who are neither visitors nor performers, without a target point.
	/// </summary>
	private void _SummonVisitor()
	{
		if (visitorList.Count >= maxVisitor)
		{
			return;
		}

		Character[] charas = CatController.GetNearFreeWalkCat(transform.localPosition, 64,
			visitorList.Select(visitor => visitor.chara).Union(performers.Select(performer => performer.chara)).ToArray(), true);

		foreach (Character chara in charas)
		{
			chara.ChangeState(CharacterState.GotoDecoparts, new CharacterState_GotoDecoparts.em(objManager));
		}
	}


	/// <summary>
	/// Asks for 2 or 3 free characters; if none are found and seats remain, current visitors become
	/// candidates.
	/// </summary>
	private void _SummonPerformer()
	{
		if (IsMaxPerformer() || (objManager == null) || (!objManager.IsFixed()))
		{
			return;
		}

		Character[] charas = CatController.GetNearFreeWalkCat(transform.localPosition, Random.Range(2, 4),
			visitorList.Select(visitor => visitor.chara).Union(performers.Select(performer => performer.chara)).ToArray(), true);
		if (charas.Length <= 0)
		{
			if (performers.Count >= nextPerformance.startPoint.Length)
			{
				return;
			}
			charas = visitorList.Select(visitor => visitor.chara).ToArray();
			if (charas.Length <= 0)
			{
				return;
			}
		}

		int performerOffset = performers.Count;

		// For example, needing 4 with 1 registered and 3 found gives min(3, 3) = 3, sent to wait
		// points 1 to 3.
		int performerNumber = Mathf.Max(0, Mathf.Min(charas.Length, nextPerformance.startPoint.Length - performerOffset));
		for (int i = 0; i < performerNumber; i++)
		{
			Vector3 waitPoint = RevisionTurn(performerWaitingPoint[i + performerOffset]);
			var state = new CharacterState_GotoDecoparts.em(objManager, waitPoint);
			charas[i].ChangeState(CharacterState.GotoDecoparts, state);
		}

		// Leftover characters are sent without a point, as visitors, while room remains.
		if (visitorList.Count < maxVisitor)
		{
			for (int i = performerNumber; i < charas.Length; i++)
			{
				var state = new CharacterState_GotoDecoparts.em(objManager);
				charas[i].ChangeState(CharacterState.GotoDecoparts, state);
			}
		}
	}

	/// <summary>
	/// A missing nextPerformance counts as full, so no performer summons happen during a show.
	/// </summary>
	private bool IsMaxPerformer()
	{
		if (nextPerformance == null) {
			return true;
		}

		return (performers.Count >= nextPerformance.startPoint.Length);
	}

	protected override DecopartsManager.Param IsUsable(Character chara)
	{
		if (IsAllBusy())
		{
			return null;
		}

		// Only characters with no state or in GotoDecoparts qualify.
		if ((chara.CurrentState != null) && (chara.CurrentState.State != CharacterState.GotoDecoparts))
		{
			return null;
		}

		Vector3 c = RevisionTurn(chara.transform.localPosition - this.transform.localPosition);

		Vector3[][] pointTable = new Vector3[2][];
		pointTable[0] = performerWaitingPoint;
		pointTable[1] = entryPoints;

		CharacterState[] states = new CharacterState[2];
		states[0] = CharacterState.Decoparts_PKidsStagePerfomer;
		states[1] = CharacterState.Decoparts_PKidsStage;


		// Performer wait points are checked before entry points; the first point within the
		// squared distance limit picks the matching state.
		for (int j = 0; j < pointTable.Length; j++)
		{
			if (pointTable[j] == null)
			{
				continue;
			}
			foreach (Vector3 p in pointTable[j])
			{
				if ((p - c).sqrMagnitude > ENTRY_DISTANCE_LIMIT_SQR)
				{
					continue;
				}

				RoutineParam routineParam = new RoutineParam();

				return CreateParam(states[j], routineParam);
			}
		}

		return null;
	}
}
