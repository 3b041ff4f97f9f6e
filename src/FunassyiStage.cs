/*
 * Turns the stage decoration into a small show in which nearby cats are gathered as performers and
 * visitors. A coroutine picks a shuffled performance, summons cats until every start point has a
 * performer in the Wait state, and then starts the performance. It waits while performers play,
 * cheers, and then either plays an encore or sends visitors away. Cats join and leave through
 * AssignPerformer/ReleasePerformer and AssignVisitor/ReleaseVisitor, which change the performers
 * list and visitor pools that the coroutine polls. nextPerformance is set while cats are being
 * gathered and nowPerformance while the show runs, and they drive the singer, mic stand and BGM
 * queries.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class FunassyiStage : DecopartsManager
{
	[Serializable]
	public class VisitorDefine {
		public Vector3[] waitPoints;
		/// <summary>
		/// World positions derived from waitPoints by _ResetPoints, rebuilt in Awake and whenever
		/// the stage moves or turns; the array is only reallocated when null or too short, so it
		/// may be longer than waitPoints.
		/// </summary>
		[NonSerialized, HideInInspector] public Vector3[] waitPointsOnGame;
	}
	[SerializeField] private Vector3 lookPoint;
	[SerializeField] private Vector3 visitorsCenter;
	[SerializeField] public Vector3[] entryPoints;
	[SerializeField] public VisitorDefine[] visitorDefines;

	[SerializeField] public Vector3[] performerWaitingPoint;
	[SerializeField] public Vector3[] perfomerInRoute;
	[SerializeField] public Vector3[] perfomerOutRoute;
	[SerializeField] public Vector3[] perfomerLastPoint;
	[SerializeField] public Vector3[] perfomerRepeatRoute;
	[SerializeField] public GameObject[] micstands;
	[SerializeField] public Vector3 micstandOffset;
	[SerializeField] public GameObject[] lightObjects;
	[SerializeField] public float lightUpFrequency;
	[SerializeField] protected List<SoundManager.SE> tapSE;
	[SerializeField] protected List<SoundManager.SE> actionSE;
	[SerializeField]
	private Renderer objectRenderer;

	[SerializeField] public float minVisitorActionInterval = 3;
	[SerializeField] public float maxVisitorActionInterval = 5;
	/// <summary>
	/// Caps visitorList: AssignVisitor and _SummonVisitor refuse beyond it, and _ResizeVisitor
	/// stops moving to larger layouts once the count reaches it.
	/// </summary>
	[SerializeField] private int maxVisitor = 28;
	[SerializeField] private float summonPerfoermerInterval = 1.0f;

	[SerializeField] public Performance[] performances;
	private List<Performance> shufflePerfomances;
	/// <summary>
	/// Next draw position in shufflePerfomances; when it reaches Count the list is reshuffled.
	/// </summary>
	private int selectedPerformance;

	private Vector3 lookPointOnGame;
	private Vector3 visitorCenterOnGame;
	/// <summary>
	/// Set while cats are gathered for the coming show; AssignPerformer, FullPerformer and
	/// _SummonPerformer size the performer slots from its startPoint length.
	/// </summary>
	private Performance nextPerformance;
	/// <summary>
	/// Non-null only from the start of a show until the coroutine finishes it; while set,
	/// AssignPerformer refuses new performers and _ResizeVisitor will not shrink the visitor
	/// layout.
	/// </summary>
	private Performance nowPerformance;
	public bool NowPerformance { get { return nowPerformance != null; } }

	public bool EntryPerformer;
	private List<Performer> performers = new List<Performer>();
	private LinkedList<Visitor> freeVisitorList = new LinkedList<Visitor>();
	private LinkedList<Visitor> visitorList = new LinkedList<Visitor>();
	/// <summary>
	/// Which VisitorDefine layout the visitors currently stand in; chosen by visitor count in
	/// AssignVisitor and _ResizeVisitor.
	/// </summary>
	private int visitorDefineIndex;
	private class VisitorCompare : Comparer<Visitor> {
		/// <summary>
		/// Orders visitors by ascending index, so _ResetVisitorIndex can renumber them without
		/// changing their relative order.
		/// </summary>
		public override int Compare(Visitor x, Visitor y) {
			return x.index - y.index;
		}
	}

	[Serializable]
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
		public bool[] singer;		//この子はプレイヤーが配置した猫かどうか.一番目の開始位置は0番目
		public bool[] micstandEnable; //この子のマイクスタンドが出現するかどうか.一番目の開始位置は0番目

	}

	[Serializable]
	public class PerformerAction : System.ICloneable {
		public CharaAnime anime;
		public bool left;
		public int loopCount = 1;

		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}

	public class Performer {
		public CharacterState_Decoparts_FunassyiStagePerfomer state;
		public Character chara;
		public int index;
	}

	[Serializable]
	public class RoutineParam {
		public Visitor visitor;
	}

	/// <summary>
	/// Pooled visitor slot: the node is created once and moved between freeVisitorList and
	/// visitorList, and index selects the wait point in the current layout.
	/// </summary>
	public class Visitor {
		public LinkedListNode<Visitor> node;
		public int index;
		public Character chara;
		public CharacterState_Decoparts_FunassyiStage state;
	}

	public class PerformerParam {
		public Vector3 point;
	}


	public override Vector3[] GetEntryPoints()
	{
		return RevisionTurn(entryPoints);
	}

	public override bool IsBusy() {
		return false;
	}

	public override bool IsAllBusy() {
		return false;
	}

	public override bool IsPlayingAnimation() {
		return false;
	}

	public override bool IsBusyByEntryPoint(int entryPointIndex)
	{
		return false;
	}

	/// <summary>
	/// Animation is allowed only while no performer is registered.
	/// </summary>
	public override bool IsAnimationEnable()
	{
		return performers.Count <= 0;
	}

	protected override void Awake()
	{
		base.Awake();

		_ResetPoints();

		// Copies the inspector list so shuffling does not reorder performances; setting the
		// position to Count forces a shuffle on the first draw.
		shufflePerfomances = new List<Performance>(performances);
		selectedPerformance = shufflePerfomances.Count;

		//子の一覧
		for(int i = 0; i < micstands.Length; i++){
			// Expects a child named micstand0, micstand1 and so on for every array slot; the scale
			// is zeroed so each stand stays hidden until MicstandShow plays.
			var tr = this.transform.FindChild("micstand" + i);
			micstands[i] = tr.gameObject;
			tr.localScale = Vector3.zero;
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
		foreach( VisitorDefine define in visitorDefines ) {
			var waitPoints = define.waitPoints;

			// Reuses the existing array when it is large enough, avoiding an allocation on every
			// move or turn.
			if ( define.waitPointsOnGame == null || define.waitPointsOnGame.Length < waitPoints.Length) {
				define.waitPointsOnGame = new Vector3[waitPoints.Length];
			}
			var waitPointsOnGame = define.waitPointsOnGame;

			for (int i = 0; i < waitPoints.Length; ++i) {
				Vector3 point = waitPoints[i];
				// Pushes z forward by 0.3 of y before transforming; for example (1, 2, 0) becomes
				// (1, 2, 0.6).
				point.z += point.y * 0.3f;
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

	public bool ExistVisitor() {
		return visitorList.Count > 0;
	}

	public Vector3 GetVisitorCenter() {
		return visitorCenterOnGame;
	}

	public override void TapAction() {
		// Integer Random.Range excludes the upper bound, so any entry of tapSE can be picked.
		int index = UnityEngine.Random.Range(0,tapSE.Count);
		EL_Singleton<SoundManager>.GetInstance().Play( tapSE[index] );
	}

	public void PlaySE() {
		int index = UnityEngine.Random.Range(0,actionSE.Count);

		// The action sound is played only while the stage renderer is visible to some camera.
		if(objectRenderer.isVisible)
			EL_Singleton<SoundManager>.GetInstance().Play( actionSE[index] );
	}

	private void Start()
	{
		StartCoroutine(_Routine());
	}
	
	/// <summary>
	/// 子の出現開始
	/// </summary>
	/// <param name="performer"></param>
	public GameObject SetActiveMicstand(Performer performer)
	{
		int index = performer.index;
		if(micstands.Length <= index || nowPerformance.micstandEnable.Length <= index)
			return null;

		var micstand = micstands[index];
		//表示にするかどうか
		bool enable = nowPerformance != null && nowPerformance.micstandEnable[index];
		//表示にしている途中かどうか
		bool disable = micstand.transform.localScale.x > 0.01f;
		if(disable == enable)
			return micstand;

		//表示
		if(enable)
		{
			//座標を移動
			micstand.transform.localPosition = RevisionTurn(nowPerformance.startPoint[index] + micstandOffset);
			micstand.GetComponent<Animation>().Play("MicstandShow");
		}
		return micstand;
	}
	
	public void SetInactiveMicstand(GameObject micstand)
	{
		if(micstand == null)return;

		var anime = micstand.GetComponent<Animation>();
		var isPlayAnime = anime.IsPlaying("MicstandShow");
		//表示している途中なら
		var enable = micstand.transform.localScale.x > 0.01f || isPlayAnime;
		if(enable)
		{
			anime.Play("MicstandHide");
		}
	}
	
	public void SetActiveLightObject()
	{
		foreach(var obj in lightObjects)
			obj.SetActive(true);
	}
	
	public void SetInactiveLightObject()
	{
		foreach(var obj in lightObjects)
			obj.SetActive(false);
	}

	/// <summary>
	/// Main show loop, started once from Start and running for the object's lifetime. If every
	/// visitor and performer leaves before the show starts, it picks a fresh performance and jumps
	/// to the end of the loop to start over.
	/// </summary>
	private IEnumerator _Routine() {
		Performance performance = _SetNextPerformance();
		while (true) {
			while (objManager == null || !objManager.IsFixed()) {
				yield return null;
			}
			while (visitorList.Count == 0 && performers.Count == 0) {
				yield return null;
			}

			while (performers.Count < performance.startPoint.Length || !_IsAllWait()) {
				if (visitorList.Count == 0 && performers.Count == 0) {
					performance = _SetNextPerformance();
					goto __NEXT_LOOP__;
				}

				float summonInterval = 0;
				// Makes three summon attempts two seconds apart before calling visitors, so
				// performers get first claim on nearby cats.
				for (int i = 0; i < 3; i++) {
					_SummonPerformer();
					yield return new WaitForSeconds(2);
				}
				_SummonVisitor();

				while (performers.Count < performance.startPoint.Length || !_IsAllWait()) {
					if (visitorList.Count == 0 && performers.Count == 0) {
						performance = _SetNextPerformance();
						goto __NEXT_LOOP__;
					}

					// summonInterval gathers frame time and keeps the remainder after each summon;
					// with an interval of 1.0, a summon at 1.02 leaves 0.02 toward the next one.
					if (summonInterval > summonPerfoermerInterval) {
						_SummonPerformer();
						summonInterval -= summonPerfoermerInterval;
					}
					summonInterval += Time.deltaTime;
					yield return null;
				}

				float wait = 8;
				// Gives cats still heading to the stage, as counted by GetGotoDecopartsChara, up
				// to 8 seconds to arrive before the slot check repeats.
				while (GetGotoDecopartsChara() > 0 && wait > 0) {
					wait -= Time.deltaTime;
					yield return null;
				}
			}
			// Switches from gathering to performing; from here AssignPerformer refuses new cats.
			nextPerformance = null;
			nowPerformance = performance;

			_StartPerformance(performance);
			_SummonVisitor();

			CharacterState_Decoparts_FunassyiStagePerfomer.mk performanceState = CharacterState_Decoparts_FunassyiStagePerfomer.mk.Player;
			// States are snapshotted before the show so the later QuitState check still covers
			// performers that release themselves from the list.
			List<CharacterState_Decoparts_FunassyiStagePerfomer> performerStates = performers.Select(performer => performer.state).ToList();
			// Abort only applies when an audience existed at the start and then fully left; a show
			// that starts with no visitors runs to the end.
			bool existVisitor = visitorList.Count > 0;
			// _IsAll tests flag bits and is false for an empty list, so the loop ends as soon as a
			// performer leaves the Player state or all performers are gone.
			while (_IsAll(performanceState)) {
				if (existVisitor && visitorList.Count == 0) {
					_AbortPerformance();
					break;
				}
				yield return null;
			}


			// Random.Range(0, 100) gives 0 to 99, so 70 of 100 values lead to an encore.
			bool encore = UnityEngine.Random.Range(0, 100) < 70;
			if (encore) {
				_EncorePerformer();
			}

			if (!IsPerformerAbort() && objManager.IsFixed())
			{
				// The cheer phase lasts 6 to 8 seconds of frame time; it is skipped after an abort
				// and stops early if the stage stops being fixed.
				float gladTime = UnityEngine.Random.Range(6.0f, 8.0f);
				for (float t = 0; t < gladTime && objManager.IsFixed(); t += Time.deltaTime) {
					PlayCheerSE();
					ActionVisitor(VisitorAction.Glad, 0.5f);
					yield return null;
				}
			}

			// With no encore, visitors are dismissed and the loop waits for every snapshotted
			// performer to reach QuitState. With an encore, visitors stay for the next show.
			if (!encore) {
				_ExitVisitor();
				while (!performerStates.All(state => state.QuitState)) {
					yield return null;
				}
			}

			nowPerformance = null;
			performance = _SetNextPerformance();
			__NEXT_LOOP__: ;
		}
	}

	private Performance _SetNextPerformance() {
		// Stores the draw in nextPerformance as well as returning it, which reopens performer
		// assignment.
		return nextPerformance = _GetRandomPerformance();
	}

	public void PlayStageBGM() {
		if(nowPerformance == null || ! nowPerformance.enabledBgm)
		{
			return;
		}
		
		SetActiveLightObject();

		// bgm is the base-class field that PlayBGM plays.
		bgm = nowPerformance.playBGM;
		PlayBGM();
	}

	public void StopStageBGM() {
		if(nowPerformance == null || ! nowPerformance.enabledBgm)
		{
			return;
		}
		
		SetInactiveLightObject();

		PlaySE();
		StopBGM();
	}

	public void PlayCheerSE() {
		// 配置されていないときは演奏を終了する
		if ( ! objManager.IsFixed() || visitorList.Count == 0 ) {
			return;
		}

		SoundManager.SE[] seList = new SoundManager.SE[] {
			SoundManager.SE.CatVoice1,
			SoundManager.SE.CatVoice2,
			SoundManager.SE.CatVoice3,
			SoundManager.SE.CatVoice4,
			SoundManager.SE.CatVoice5
		};
		// Picks one of five cat voices and skips it while that voice is already playing, so
		// cheering every frame does not stack sounds.
		var se = seList[UnityEngine.Random.Range(0,seList.Length)];
		var manager = EL_Singleton<SoundManager>.GetInstance();
		if(!manager.IsPlayingSE(se))
		{
			manager.Play(se);
		}
	}

	private Performance _GetRandomPerformance() {
		// Shuffle bag: each performance is drawn once per shuffle; with three performances, three
		// draws use positions 0, 1 and 2, and the fourth reshuffles.
		if (shufflePerfomances.Count <= selectedPerformance) {
			ArrayUtility_.Shuffle(shufflePerfomances);
			selectedPerformance = 0;
		}
		return shufflePerfomances[selectedPerformance++];
	}

	private void _EncorePerformer() {
		foreach( Performer performer in performers ) {
			performer.state.Encore();
		}
	}

	public Performer AssignPerformer(Character chara, CharacterState_Decoparts_FunassyiStagePerfomer state) {
		// Refuses while a show runs, when no performance is pending, or when every start point
		// already has a performer.
		if (nowPerformance != null || nextPerformance == null || nextPerformance.startPoint.Length <= performers.Count) {
			return null;
		}

		Performer performer = new Performer();

		performer.state = state;
		performer.chara = chara;
		// Performers are numbered in join order; the index selects the start point, wait point,
		// mic stand and singer flag.
		performer.index = performers.Count;
		performers.Add(performer);
		return performer;
	}

	public void NotifyLeave(CharacterState_Decoparts_FunassyiStagePerfomer state) {
		foreach( Performer performer in performers ) {
			if (performer.state != state) {
				performer.state.NotifyLeave(state);
			}
		}
	}

	public void ReleasePerformer(Performer performer) {
		// Renumbers after removal so indices stay contiguous; removing index 1 of three turns the
		// old index 2 into 1, which moves that performer to another slot.
		performers.Remove(performer);
		for (int i = 0; i < performers.Count; ++i) {
			performers[i].index = i;
		}
	}


	private void _StartPerformance(Performance performance) {
		foreach( Performer performer in performers ) {
			performer.state.StartPerformance(performance);
		}
		EntryPerformer = true;
	}

	private void _AbortPerformance() {
		foreach( Performer performer in performers ) {
			performer.state.AbortPerformance = true;
		}
	}

	public bool IsPerformerAbort() {
		if (nowPerformance == null) {
			return false;
		}
		return performers.Any(perfoermer => perfoermer.state.AbortPerformance);
	}
	public bool IsAllStandby() {
		return _IsAll(CharacterState_Decoparts_FunassyiStagePerfomer.mk.Standby);
	}

	private bool _IsAllWait() {
		return _IsAll(CharacterState_Decoparts_FunassyiStagePerfomer.mk.Wait);
	}

	private bool _Any(CharacterState_Decoparts_FunassyiStagePerfomer.mk state) {
		if (performers.Count == 0) {
			return false;
		}
		return performers.Any(performer => performer.state.PerformerState == state);
	}

	private bool _IsAll(CharacterState_Decoparts_FunassyiStagePerfomer.mk state) {
		if (performers.Count == 0) {
			return false;
		}
		// Bitwise test, so a performer matches when its state shares any flag bit with the
		// argument; an empty list returns false.
		return performers.All(performer => (performer.state.PerformerState & state) != 0);
	}

	public Vector3 GetPerformerWaitPoint(Performer performer) {
		// The layout point for the performer's index is converted to game coordinates.
		return TransformPoint(performerWaitingPoint[performer.index]);
	}

	public bool FullPerformer(Performer performer) {
		if (nextPerformance == null) {
			return false;
		}
		// True when the performer's index is past the pending performance's slots.
		return nextPerformance.startPoint.Length <= performer.index;
	}

	public bool IsSinger(Performer performer) {
		// A missing singer array or an index past its end counts as not a singer.
		if (nowPerformance == null || nowPerformance.singer == null || nowPerformance.singer.Length <= performer.index) {
			return false;
		}
		return nowPerformance.singer[performer.index];
	}

	public enum VisitorAction {
		None,
		Glad,
		AngryOrHeartBroken,
	}
	private void ActionVisitor(VisitorAction action, float period) {
		// One time from GameController.GetAfterTime is shared by all visitors, and those with no
		// state are skipped.
		long time = GameController.GetAfterTime(period);
		foreach( Visitor visitor in visitorList ) {
			if (visitor.state != null) {
				visitor.state.Action(action, time);
			}
		}
	}

	private LinkedListNode<Visitor> _CreateVisitor(int index) {
		Visitor visitor = new Visitor();
		visitor.index = index;
		visitor.node = new LinkedListNode<Visitor>(visitor);
		return visitor.node;
	}

	private void _ResetVisitorIndex() {
		// Matches the pool size to the current layout. When growing, new free slots continue the
		// numbering; otherwise active visitors are renumbered from 0 in their old index order and
		// the free pool is rebuilt after them. For example, with 8 wait points and active indices
		// 2 and 5, those become 0 and 1 and the free slots become 2 to 7.
		int newLength = visitorDefines[visitorDefineIndex].waitPoints.Length;
		int length = visitorList.Count + freeVisitorList.Count;
		if (length == newLength) {
			return;
		}
		if (length < newLength) {
			for (int i = length; i < newLength; ++i) {
				freeVisitorList.AddLast( _CreateVisitor(i) );
			}
		} else {
			Visitor[] visitors = new Visitor[visitorList.Count];
			int count = 0;
			foreach( Visitor visitor in visitorList ) {
				visitors[count++] = visitor;
			}
			Array.Sort(visitors, new VisitorCompare());
			for (int i = 0; i < visitors.Length; ++i) {
				visitors[i].index = i;
			}

			freeVisitorList.Clear();
			for (int i = visitors.Length; i < newLength; ++i) {
				freeVisitorList.AddLast( _CreateVisitor(i) );
			}
		}
	}

	public Visitor AssignVisitor(Character chara, CharacterState_Decoparts_FunassyiStage state) {
		int visitorCount = visitorList.Count;
		if (maxVisitor <= visitorCount) {
			return null;
		}
		// The first visitor always starts from the smallest layout.
		if (visitorCount == 0) {
			visitorDefineIndex = 0;
			_ResetVisitorIndex();
		} else {
			// Sized from the count before this visitor joins; with 4 wait points in define 0 and 4
			// visitors present, a fifth arrival moves the layout to define 1.
			_ResizeVisitor();
		}

		// Takes the first free slot, so new visitors fill the lowest free index after a renumber.
		LinkedListNode<Visitor> node = freeVisitorList.First;
		freeVisitorList.RemoveFirst();
		visitorList.AddLast(node);
		node.Value.chara = chara;
		node.Value.state = state;

		return node.Value;
	}

	public void ReleaseVisitor(Visitor visitor) {
		if (visitor == null) {
			return;
		}

		LinkedListNode<Visitor> node = visitor.node;
		// References are cleared before the node returns to the free pool, so the slot holds no
		// character while free.
		visitor.state = null;
		visitor.chara = null;
		visitorList.Remove(node);
		freeVisitorList.AddLast(node);

		_ResizeVisitor();
	}

	private void _ResizeVisitor() {
		int visitorCount = visitorList.Count;
		int oldVisitorDefineIndex = visitorDefineIndex;

		if (nowPerformance == null) {
			// Moves to a smaller layout only when no show is running, so visitors are not
			// reshuffled during a performance. It steps down while the previous layout can hold
			// all current visitors.
			while (0 < visitorDefineIndex && visitorCount <= visitorDefines[visitorDefineIndex - 1].waitPoints.Length) {
				--visitorDefineIndex;
			}
		}
		// Moves up while the current layout is full and the count is still below maxVisitor.
		while (visitorDefines[visitorDefineIndex].waitPoints.Length <= visitorCount && visitorCount < maxVisitor) {
			++visitorDefineIndex;
		}

		if (oldVisitorDefineIndex != visitorDefineIndex) {
			_ResetVisitorIndex();
		}
	}

	public void _ExitVisitor() {
		foreach( Visitor visitor in visitorList ) {
			visitor.state.Quit();
		}
	}

	public Vector3 GetVisitorPosition(Visitor visitor) {
		// The position depends on both the current layout and the visitor's index, so it changes
		// when _ResetVisitorIndex renumbers.
		return visitorDefines[visitorDefineIndex].waitPointsOnGame[visitor.index];
	}

	private void _SummonVisitor() {
		if ( maxVisitor <= visitorList.Count ) {
			return;
		}

		// Cats that are already visitors or performers are excluded, and each found cat is sent
		// toward the stage without a target point.
		Character[] cats = CatController.GetNearFreeWalkCat(transform.localPosition, 64, visitorList.Select(visitor => visitor.chara).Union(performers.Select(performer => performer.chara)).ToArray(), true);
		for( int i = 0; i < cats.Length; i++) {
			var cat = cats[i];
			cat.ChangeState(CharacterState.GotoDecoparts, new CharacterState_GotoDecoparts.em(objManager), false);
		}
	}

	private void _SummonPerformer() {
		if (IsMaxPerformer() || objManager == null || !objManager.IsFixed()) {
			return;
		}

		// The second argument is randomly 2 or 3, and current visitors and performers are
		// excluded.
		Character[] cats = CatController.GetNearFreeWalkCat(transform.localPosition, UnityEngine.Random.Range(2, 4), visitorList.Select(visitor => visitor.chara).Union(performers.Select(performer => performer.chara)).ToArray(), true);

		if (cats.Length <= 0) {
			if (performers.Count >= nextPerformance.startPoint.Length) {
				// 全員配置済みだったときは処理を終了する
				return;
			}

			//誰もいない場合予定表にいない方々を選択
			cats = visitorList.Select(visitor => visitor.chara).ToArray();
			if (cats.Length <= 0) {
				return;
			}
		}

		int currentPerformerCount = performers.Count;
		// Clamped to both the cats found and the free slots; with 3 start points, 1 performer and
		// 5 cats, 2 go to waiting points 1 and 2.
		int summonCount = Mathf.Max(0, Mathf.Min(cats.Length, nextPerformance.startPoint.Length - currentPerformerCount));
		for( int i = 0; i < summonCount; i++) {
			var cat = cats[i];
			Vector3 pos = RevisionTurn(performerWaitingPoint[i + currentPerformerCount]);
			cat.ChangeState(CharacterState.GotoDecoparts, new CharacterState_GotoDecoparts.em(objManager, pos), false);
		}

		// 空き枠が出来次第自由に動き回る
		if (visitorList.Count < maxVisitor) {
			// Cats beyond the free performer slots are sent as plain visitors, but only while the
			// audience has room.
			for( int i = summonCount; i < cats.Length; i++) {
				var cat = cats[i];
				cat.ChangeState(CharacterState.GotoDecoparts, new CharacterState_GotoDecoparts.em(objManager), false);
			}
		}
	}

	private bool IsMaxPerformer() {
		if (nextPerformance == null) {
			// With no pending performance the stage counts as full, so no performer summons
			// happen.
			return true;
		}
		return performers.Count >= nextPerformance.startPoint.Length;
	}

	protected override Param IsUsable(Character chara)
	{
		if (IsAllBusy()) {
			return null;
		}

		// Only idle cats or cats already heading to a decoration can join.
		if (chara.CurrentState != null && chara.CurrentState.State != CharacterState.GotoDecoparts) {
			return null;
		}

		// The relative position is turn-corrected into layout space; performer waiting points are
		// checked before visitor entry points, and the first point within the squared limit
		// decides the state.
		Vector3 localPosition = RevisionTurn(chara.transform.localPosition - transform.localPosition);
		Vector3[][] allEntryPoints = new []{ performerWaitingPoint, entryPoints };
		CharacterState[] states = new []{ CharacterState.Decoparts_FunassyiStagePerfomer, CharacterState.Decoparts_FunassyiStage };
		for (int iState = 0; iState < states.Length; ++iState) {
			Vector3[] points = allEntryPoints[iState];
			if (points == null) {
				continue;
			}
			foreach (Vector3 entryPoint in points) {
				if ((entryPoint - localPosition).sqrMagnitude > ENTRY_DISTANCE_LIMIT_SQR) {
					continue;
				}
				// ENTRY_DISTANCE_LIMIT_SQRよりも離れていたら誰一人登壇しないようにする
				RoutineParam param = new RoutineParam();
				return CreateParam(states[iState], param);
			}
		}

		return null;
	}
}
