/*
 * Runs an ice-stage decoration where nearby cats are recruited as performers and spectators,
 * gather until a randomly chosen performance has enough performers all in the wait state, perform,
 * and then cheer before the cycle repeats. Awake caches world-space points and prepares the
 * shuffled performance list, and Start launches _Routine, the single coroutine that drives the
 * cycle. Character states call AssignPerformer/AssignVisitor to join and
 * ReleasePerformer/ReleaseVisitor to leave, mutating the performers list and the two visitor
 * linked lists that _Routine polls each frame. nextPerformance is the show being gathered for and
 * nowPerformance the one running; most checks depend on which of the two is set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using performanceState = CharacterState_Decoparts_IceStagePerfomer.qp;
using CharaState = CharacterState;

using VisitorState = CharacterState_Decoparts_IceStage;
using PerformerState = CharacterState_Decoparts_IceStagePerfomer;

//UL-4354
public class IceStage : DecopartsManager {
	/// <summary>
	/// Each element's ParticleEmitter, if it has one, is switched on by startEffect and switched
	/// off again three seconds later by ParticleWait.
	/// </summary>
	[SerializeField, PropertyCustom(0, "getParticleCount", null, null, "setParticleCount")]
	public GameObject[] particles;

	/// <summary>
	/// Stage-local point; _ResetPoints converts it into lookPointOnGame, which GetLookPoint
	/// returns.
	/// </summary>
	[SerializeField]
	private Vector3 lookPoint;

	[SerializeField]
	private Vector3 visitorsCenter;

	/// <summary>
	/// Local entry points; GetEntryPoints returns them through RevisionTurn, and IsUsable treats a
	/// character near one of them as a spectator candidate.
	/// </summary>
	[PropertyArray("getEntryPoint", true), SerializeField]
	public Vector3[] entryPoints;

	/// <summary>
	/// _ResizeVisitor moves visitorDefineIndex forward while the current layout's waitPoints count
	/// is at or below the visitor count, so later entries act as larger seating layouts.
	/// </summary>
	[SerializeField]
	public VisitorDefine[] visitorDefines;

	/// <summary>
	/// Indexed by performer index: _SummonPerformer sends recruit i to slot i plus the current
	/// performer count, and IsUsable checks these points first when choosing the performer state.
	/// </summary>
	[SerializeField, PropertyArray("getWaitingPoint", true)]
	public Vector3[] performerWaitingPoint;
	[SerializeField, PropertyArray("getStartRoute", true)]
	public Route[] perfomerInRoute;
	[SerializeField, PropertyArray("getEndRoute", true)]
	public Route[] perfomerOutRoute;
	[SerializeField, PropertyArray("getLastPosition", true)]
	public Vector3[] perfomerLastPoint;
	[SerializeField, PropertyArray("getRepeatRoute", true)]
	public Vector3[] perfomerRepeatRoute;

	//マイクスタンド用オブジェクト配列
	[PropertyCustom(0, "getMicstandCount", null, null, "setMicstandCount"), SerializeField]
	public GameObject[] micstands;

	/// <summary>
	/// Added to the performance's startPoint for the performer's index before RevisionTurn to place
	/// that performer's mic stand.
	/// </summary>
	[SerializeField]
	public Vector3 micstandOffset;
	
	[SerializeField]
	public float minVisitorActionInterval = 3.0f;

	[SerializeField]
	public float maxVisitorActionInterval = 5.0f;

	[SerializeField]
	public int tumbleProb = 40;

	[SerializeField]
	public int wipeoutProb = 50;

	/// <summary>
	/// 最大見学者数
	/// </summary>
	[SerializeField]
	private int maxVisitor = 28;

	/// <summary>
	/// パフォーマー引き寄せ間隔
	/// </summary>
	[SerializeField]
	private float summonPerfoermerInterval = 1.0f;


	/// <summary>
	/// World-space copies refreshed by _ResetPoints on Awake and on every position or turn change.
	/// </summary>
	private Vector3 lookPointOnGame;
	private Vector3 visitorCenterOnGame;

	/// <summary>
	/// Loop flag for EnableEffectInterval; it is read only after each wait, so no emission starts
	/// once endEffectInterval has run.
	/// </summary>
	private bool effectEnd = false;

	/// <summary>
	/// パフォーマー一覧
	/// </summary>
	private List<Performer> performers = new List<Performer>();

	/// <summary>
	/// パフォーマンス一覧
	/// </summary>
	[SerializeField, PropertyCustom(null, "configPerformance", null, null, null)]
	public Performance[] performances;

	/// <summary>
	/// パフォーマンスを並び変えたもの
	/// </summary>
	private List<Performance> shufflePerfomances;
	/// <summary>
	/// 順番待ちフリー見学者 
	/// </summary>
	private LinkedList<Visitor> freeVisitorList = new LinkedList<Visitor>();
	/// <summary>
	/// 順番制見学者一覧
	/// </summary>
	private LinkedList<Visitor> visitorList = new LinkedList<Visitor>();

	/// <summary>
	/// 選ばれているパフォーマンス
	/// </summary>
	private int selectedPerformance;

	/// <summary>
	/// 次のパフォーマンス
	/// </summary>
	private Performance nextPerformance;
	/// <summary>
	/// 現在のパフォーマンス
	/// </summary>
	private Performance nowPerformance;

	/// <summary>
	/// Set to true by _StartPerformance when a performance begins.
	/// </summary>
	public bool EntryPerformer = false;

	/// <summary>
	/// Selects the active visitorDefines layout; GetVisitorPosition reads that layout's wait points
	/// by visitor.index.
	/// </summary>
	private int visitorDefineIndex;

	[System.Serializable]
	public class Route {
		public RoutePoint[] routes;
	}

	[System.Serializable]
	public class RoutePoint {
		public Vector3 routePosition;
		public bool isjumpMove;
	}

	//見学者配置場所数
	[System.Serializable]
	public class VisitorDefine {
		public Vector3[] waitPoints;
		/// <summary>
		/// Not serialized; filled by _ResetPoints, which reuses the array when it is already long
		/// enough.
		/// </summary>
		[System.NonSerialized, HideInInspector]
		public Vector3[] waitPointsOnGame;
	}

	[System.Serializable]
	public class RoutineParam {
		public Visitor visitor;
	}

	/// <summary>
	/// パフォーマンス定義
	/// </summary>
	[System.Serializable]
	public class Performance {
		public string name;
		/// <summary>
		/// The length is the number of performers the performance needs, and entry i also positions
		/// performer i's mic stand.
		/// </summary>
		public Vector3[] startPoint;
		public int loopCount;
		public List<PerformerAction> firstActions;
		public List<PerformerAction> loopActions;
		public List<PerformerAction> lastActions;
		public List<PerformerAction> singerFirstActions;
		public List<PerformerAction> singerLoopActions;
		public List<PerformerAction> singerLastActions;
		public List<PerformerAction> wipeoutFirstActions;
		public List<PerformerAction> wipeoutLoopActions;
		public List<PerformerAction> wipeoutLastActions;
		public bool enabledBgm;
		public SoundManager.SE playBGM;
		public bool isSnowing;
		/// <summary>
		/// Both arrays are read by performer index; IsSinger treats a missing array or an
		/// out-of-range index as not singing.
		/// </summary>
		public bool[] singer;
		public bool[] micstandEnable;
	}

	/// <summary>
	/// パフォーマー
	/// </summary>
	public class Performer {
		/// <summary>
		/// Always equals the performer's position in the performers list, since ReleasePerformer
		/// renumbers after each removal.
		/// </summary>
		public PerformerState state;
		public Character chara;
		public int index;
	}

	[System.Serializable]
	public class PerformerAction : System.ICloneable {
		public CharaAnime anime;
		public bool left;
		/// <summary>
		/// ジャンプするか？
		/// </summary>
		public bool withJump;
		public float a;
		public float q;
		public bool withMove;
		public Vector3 moveTo;
		public int loopCount = 1;
		/// <summary>
		/// Shallow member-wise copy, so any reference-typed fields are shared with the original.
		/// </summary>
		public object Clone() {
			return base.MemberwiseClone();
		}
	}

	/// <summary>
	/// 見学者
	/// </summary>
	public class Visitor {
		/// <summary>
		/// ノード
		/// </summary>
		public LinkedListNode<Visitor> node;
		/// <summary>
		/// 位置
		/// </summary>
		public int index;
		/// <summary>
		/// キャットゲームオブジェクト
		/// </summary>
		public Character chara;
		/// <summary>
		/// 見学者キャラクター状態
		/// </summary>
		public VisitorState state;
	}
	
	/// <summary>
	/// Orders visitors by ascending index; _ResetVisitorIndex uses it to keep relative seat order
	/// when compacting.
	/// </summary>
	private class VisitorCompare : Comparer<Visitor> {
		public override int Compare(Visitor x, Visitor y) {
			return x.index - y.index;
		}
	}

	public enum VisitorAction {
		None,
		/// <summary>
		/// 喜び
		/// </summary>
		Glad,
		/// <summary>
		/// 悲しみか怒り
		/// </summary>
		AngryOrHeartBroken
	}

	public class PerformerParam {
		public Vector3 point;
	}

	public override Vector3[] GetEntryPoints() {
		return RevisionTurn(this.entryPoints);
	}

	/// <summary>
	/// These overrides all return false, so the IsAllBusy check in IsUsable never rejects a
	/// character.
	/// </summary>
	public override bool IsBusy() {
		return false;
	}

	public override bool IsAllBusy() {
		return false;
	}

	public override bool IsPlayingAnimation() {
		return false;
	}

	public override bool IsBusyByEntryPoint(int entryPointIndex) {
		return false;
	}

	/// <summary>
	/// Animation is allowed only while no performer is registered.
	/// </summary>
	public override bool IsAnimationEnable() {
		return performers.Count <= 0;
	}

	/// <summary>
	/// Setting selectedPerformance to the list count forces the first _GetRandomPerformance call to
	/// shuffle; mic stands are looked up as children named micstand0, micstand1 and so on, then
	/// hidden by zero scale, which the show/hide methods later read as the visibility flag.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		this._ResetPoints();

		shufflePerfomances = new List<Performance>(performances);
		selectedPerformance = shufflePerfomances.Count;


		for (int i = 0; i < micstands.Length; i++) {
			Transform child = transform.FindChild("micstand" + i);
			micstands[i] = child.gameObject;

			//最初はスケール0で隠しておく
			child.localScale = Vector3.zero;
		}
	}

	protected override void OnChangePosition() {
		this._ResetPoints();
	}

	protected override void OnChangeTurn() {
		this._ResetPoints();
	}

	/// <summary>
	/// 座標設定
	/// </summary>
	private void _ResetPoints() {
		// Rebuilds each layout's world-space wait points, reallocating the array only when it is
		// missing or shorter than waitPoints.
		foreach (var element in visitorDefines) {
			var points = element.waitPoints;
			if (element.waitPointsOnGame == null || element.waitPointsOnGame.Length < points.Length) {
				element.waitPointsOnGame = new Vector3[points.Length];
			}
			var pointsOnGame = element.waitPointsOnGame;
			for (int i = 0; i < points.Length; i++) {
				Vector3 point = points[i];
				// Depth is shifted by 30% of height before transforming; for example the local
				// point (1, 2, 0) becomes (1, 2, 0.6).
				point.z += point.y * 0.3f;
				pointsOnGame[i] = this.TransformPoint(point);
			}
		}

		this.lookPointOnGame = this.TransformPoint(this.lookPoint);
		this.visitorCenterOnGame = this.TransformPoint(this.visitorsCenter);
	}

	/// <summary>
	/// 見学者の視線が向かう方向を返す
	/// </summary>
	public Vector3 GetLookPoint() {
		return this.lookPointOnGame;
	}

	/// <summary>
	/// 見学者の数
	/// </summary>
	public int GetVisitors() {
		return this.visitorList.Count;
	}

	/// <summary>
	/// パフォーマー一覧を返す
	/// </summary>
	public List<Performer> GetPerformers() {
		return this.performers;
	}

	/// <summary>
	/// 見学者がいるか？
	/// </summary>
	public bool ExistVisitor() {
		return visitorList.Count > 0;
	}

	/// <summary>
	/// 見学者の中心座標を返す
	/// </summary>
	public Vector3 GetVisitorCenter() {
		return visitorCenterOnGame;
	}


	/// <summary>
	/// 起動時処理
	/// </summary>
	private void Start() {
		StartCoroutine(this._Routine());
	}

	/// <summary>
	/// マイクスタンド出現
	/// </summary>
	/// <returns>出現しているのと異なるIndexのマイクスタンドの場合null</returns>
	public GameObject SetActiveMicstand(Performer performer) {
		// Returns null when the performer index is outside the micstands or micstandEnable arrays;
		// otherwise it returns the stand, starting the show animation only when the stand should
		// be visible but is still hidden, while a stand that should be hidden is returned
		// unchanged and is hidden by SetInactiveMicstand.
		int index = performer.index;
		if (micstands.Length <= index || nowPerformance.micstandEnable.Length <= index) {
			return null;
		}
		GameObject micstand = micstands[index];
		bool mictstandDispStatus = (nowPerformance != null && nowPerformance.micstandEnable[index]);
		
		//スケールで表示中かどうかを判定する
		bool isActive = micstand.transform.localScale.x > 0.01f;

		if (isActive == mictstandDispStatus) {
			//既にマイクスタンドの状態が予定通りになってたらそのまま返却
			return micstand;
		}
		
		// マイクスタンドの表示状態が表示の場合、マイクスタンド出現アニメーション再生対象に
		if (mictstandDispStatus) {
			micstand.transform.localPosition =
					this.RevisionTurn(nowPerformance.startPoint[index] + micstandOffset);

			Animation anim = (Animation)micstand.GetComponent("Animation");
			anim.Play("MicstandShow");
		}
		return micstand;
	}

	/// <summary>
	/// マイクスタンド退場
	/// </summary>
	public void SetInactiveMicstand(GameObject micstand) {
		// Hides a stand that is visible or still playing its show animation, so a stand caught
		// mid-appearance is also sent away.
		if (micstand == null) return;
		Animation anim = (Animation)micstand.GetComponent("Animation");

		bool playingSpawn = anim.IsPlaying("MicstandShow");
		
		//表示中か出現中なら退場させる
		bool execute = micstand.transform.localScale.x > 0.01f || playingSpawn;
		
		if (execute) {
			anim.Play("MicstandHide");
		}
	}


	/// <summary>
	/// メインルーチン
	/// </summary>
	private IEnumerator _Routine() {

		// Picked before the loop so that nextPerformance is already set for AssignPerformer and
		// the summon helpers.
		Performance performance = this._SetNextPerformance();

		while (true) {

			//リフォーム完了待ち
			while (this.objManager == null || !this.objManager.IsFixed()) {
				yield return null;
			}

			//見学者かパフォーマーが現れるまで待つ
			while (visitorList.Count == 0 && performers.Count == 0) {
				yield return null;
			}

			bool restart = false;

			//パフォーマンスに必要な数のパフォーマーが集まるまで待つ
			while (performers.Count < performance.startPoint.Length || !this._IsAllWait()) {

				// With nobody left, a new performance is drawn and restart skips to the top of the
				// outer loop without starting a show.
				if (visitorList.Count == 0 && performers.Count == 0) {
					
					//見学者もパフォーマーもいなくなったら次のパフォーマンスに移る
					performance = this._SetNextPerformance();
					restart = true;
					break;
				}
				
				//パフォーマーを3回続けて呼び込む
				float summonInterval = 0.0f;
				// Three summon attempts two seconds apart, about six seconds, before the per-frame
				// polling below.
				for (int i = 0; i < 3; i++) {
					this._SummonPerformer();
					yield return new WaitForSeconds(2.0f);
				}
				
				//見学者の補充
				this._SummonVisitor();

				while (performers.Count < performance.startPoint.Length || !this._IsAllWait()) {
					
					//見学者もパフォーマーもいなくなったら次のパフォーマンスに移る
					if (visitorList.Count == 0 && performers.Count == 0) {
						performance = this._SetNextPerformance();
						restart = true;
						break;
					}

					if (summonInterval > this.summonPerfoermerInterval) {
						//設定周期でパフォーマーを呼ぶ
						this._SummonPerformer();
						summonInterval -= this.summonPerfoermerInterval;
					}
					summonInterval += Time.deltaTime;
					yield return null;
				}
				if (restart) break;

				//UL-14537 対策. 移動中のキャラがいる間は最大8秒待機する
				float wait = 8.0f;
				// Waits up to 8 seconds while characters are still heading to the stage before
				// rechecking the gathering condition.
				while (this.GetGotoDecopartsChara() > 0 && wait > 0.0f) {
					wait -= Time.deltaTime;
					yield return null;
				}
			}
			if (restart) continue;


			//パフォーマンス開始
			nextPerformance = null;
			nowPerformance = performance;
			this._StartPerformance(performance);

			//新しい見学者が近づいてくるように
			this._SummonVisitor();

			//終了まで待つ
			performanceState performanceState = performanceState.Encoring;
			// The state snapshot is taken now so that the later QuitState check still covers
			// performers released from the list in the meantime.
			List<PerformerState> performerStates = performers.Select(delegate(Performer performer) { return performer.state; }).ToList();
			// The show is aborted only if it began with visitors and they have all left; a show
			// that started with no visitors runs to its end.
			bool existVisitor = this.visitorList.Count > 0;
			//パフォーマンス中の間、滞留中の見学者がいるうちは待つループ
			while (_IsAll(performanceState)) {
				if (existVisitor && this.visitorList.Count == 0) {
					//滞留見学者がいなくなったらパフォーマンス中断
					this._AbortPerformance();
					break;
				}
				yield return null;
			}
			
			//喜び呼びかけモーション
			bool encore = UnityEngine.Random.Range(0, 100) < 70;
			if (encore) {
				this._EncorePerformer();
			}
			//数秒間声援を続ける
			if (!this.IsPerformerAbort() && this.objManager.IsFixed()) {
				float gladTime = UnityEngine.Random.Range(6.0f, 8.0f);
				for (float t = 0; t < gladTime && this.objManager.IsFixed(); t += Time.deltaTime) {
					PlayCheerSE();// 歓声
					ActionVisitor(VisitorAction.Glad, 0.5f);
					yield return null;
				}
			}

			//見学中止した後、パフォーマーが帰ると見学者が不安になるのでパフォーマーが帰るまで見学者を帰らせない
			if (!encore) {
				this._ExitVisitor();
				while (!performerStates.All(delegate(PerformerState state) { return state.QuitState; })) {
					yield return null;
				}
			}
			
			//次のパフォーマンスを設定し、続ける
			nowPerformance = null;
			performance = this._SetNextPerformance();
		}
	}

	/// <summary>
	/// 次のパフォーマンスを設定
	/// </summary>
	private Performance _SetNextPerformance() {
		// Also stores the result in nextPerformance, which AssignPerformer, FullPerformer and the
		// summon helpers read.
		return nextPerformance = this._GetRandomPerformance();
	}

	public void PlayIceStageBGM() {
		// Plays only while a performance is running with enabledBgm set, copying its playBGM into
		// the inherited bgm field first.
		if (nowPerformance == null || !nowPerformance.enabledBgm) return;
		bgm = nowPerformance.playBGM;
		PlayBGM();
	}

	public void StopIceStageBGM() {
		if (nowPerformance == null || !nowPerformance.enabledBgm) return;
		StopBGM();
	}

	public void PlayCheerSE() {
		// Picks one of five cat voices at random and plays it only if that same voice is not
		// already playing, so calling this every frame does not stack copies.
		if (!objManager.IsFixed() || visitorList.Count == 0) return;
		SoundManager.SE[] SeList = new SoundManager.SE[] {
			SoundManager.SE.CatVoice1,
			SoundManager.SE.CatVoice2,
			SoundManager.SE.CatVoice3,
			SoundManager.SE.CatVoice4,
			SoundManager.SE.CatVoice5
		};

		SoundManager.SE se = SeList[UnityEngine.Random.Range(0, SeList.Length)];

		SoundManager soundManager = EL_Singleton<SoundManager>.GetInstance();
		if (!soundManager.IsPlayingSE(se)) {
			soundManager.Play(se, -1);
		}

	}

	public void startEffectInterval(float t) {
		StartCoroutine(this.EnableEffectInterval(t));
	}

	public void endEffectInterval() {
		this.effectEnd = true;
	}

	/// <summary>
	/// Emits a burst, waits t seconds, and repeats until endEffectInterval sets effectEnd.
	/// </summary>
	IEnumerator EnableEffectInterval(float t) {
		effectEnd = false;
		while (effectEnd != true) {
			this.startEffect();
			yield return new WaitForSeconds(t);
		}
	}

	private void startEffect() {

		foreach (GameObject g in particles) {
			ParticleEmitter p = g.GetComponent<ParticleEmitter>();
			if (p != null) {
				p.emit = true;
				StartCoroutine(ParticleWait(p));
			}
		}

	}

	IEnumerator ParticleWait(ParticleEmitter particle) {
		yield return new WaitForSeconds(3.0f);
		particle.emit = false;
	}

	/// <summary>
	/// ランダムにパフォーマンスを返す
	/// </summary>
	private Performance _GetRandomPerformance() {

		//シャッフルし終わっているか？
		if (shufflePerfomances.Count <= selectedPerformance) {
			//シャッフルする
			ArrayUtility_.Shuffle<Performance>(shufflePerfomances);
			//選んだパフォーマンスをリセット
			selectedPerformance = 0;
		}
		//返却
		return shufflePerfomances[selectedPerformance++];
	}

	/// <summary>
	/// パフォーマンス中かどうか
	/// </summary>
	public bool NowPerformance {
		get {
			return !(nowPerformance == null);
		}
	}

	/// <summary>
	/// パフォーマーをエンコアさせる
	/// </summary>
	private void _EncorePerformer() {
		foreach (Performer performer in performers) {
			performer.state.Encore();
		}
	}

	/// <summary>
	/// パフォーマーを作成する
	/// </summary>
	/// <returns>作成できなければ null を返す</returns>
	public Performer AssignPerformer(Character chara, PerformerState state) {

		//パフォーマンス中は未対応
		if (nowPerformance != null) return null;
		//定義なければ未対応
		if (nextPerformance == null || nextPerformance.startPoint.Length <= performers.Count) return null;

		Performer performer = new Performer();
		performer.state = state;
		performer.chara = chara;
		performer.index = performers.Count;
		this.performers.Add(performer);

		return performer;
	}

	/// <summary>
	/// 他のパフォーマーに自分が離脱することを通知する
	/// </summary>
	/// <param name="state"></param>
	public void NotifyLeave(PerformerState state) {
		// Every other performer is notified; the leaving state itself is skipped.
		foreach (Performer performer in performers) {
			if (performer.state != state) {
				performer.state.NotifyLeave(state);
			}
		}
	}

	/// <summary>
	/// パフォーマーを解放する
	/// </summary>
	/// <param name="performer"></param>
	public void ReleasePerformer(Performer performer) {
		// Renumbering keeps indices at 0 to Count-1, which waiting points, start points, singer
		// and micstandEnable all rely on.
		performers.Remove(performer);
		for (int i = 0; i < performers.Count; i++) {
			performers[i].index = i;
		}
	}

	/// <summary>
	/// パフォーマンスの開始を通知
	/// </summary>
	private void _StartPerformance(Performance performance) {
		foreach (Performer performer in performers) {
			performer.state.StartPerformance(performance);
		}
		this.EntryPerformer = true;
	}

	/// <summary>
	/// パフォーマンスの中断を開始
	/// </summary>
	private void _AbortPerformance() {
		foreach (Performer performer in performers) {
			performer.state.AbortPerformance = true;
		}
	}

	/// <summary>
	/// パフォーマンスが中断されたか
	/// </summary>
	/// <returns>true:された</returns>
	public bool IsPerformerAbort() {
		// Always false outside a performance; otherwise true if any performer has its abort flag
		// set.
		if (nowPerformance == null) return false;
		return performers.Any(delegate(Performer perfoermer) { return perfoermer.state.AbortPerformance; });
	}

	/// <summary>
	/// 全パフォーマーがパフォーマンスの開始を待ってい状態かチェック
	/// </summary>
	/// <returns>true:待っている</returns>
	public bool IsAllStandby() {
		return _IsAll((PerformerState.qp)12);
	}

	/// <summary>
	/// 全パフォーマーがパフォーマンスの開始を待ってい状態かチェック
	/// </summary>
	/// <returns>true:待っている</returns>
	private bool _IsAllWait() {
		return _IsAll(PerformerState.qp.Wait);
	}

	/// <summary>
	/// いずれかのパフォーマーが指定したパフォーマンスのステートか確認
	/// </summary>
	/// <param name="state"></param>
	private bool _Any(PerformerState.qp state) {
		// Unlike _IsAll this compares for exact equality rather than by flag bits, and it is false
		// for an empty list.
		if (performers.Count == 0) return false;
		return performers.Any(delegate(Performer performer) {
			return performer.state.PerformerState == state;
		});
	}

	/// <summary>
	/// 全パフォーマーパフォーマンスのステートか確認
	/// </summary>
	/// <param name="state"></param>
	private bool _IsAll(PerformerState.qp state) {
		// True only when the list is non-empty and each performer's state shares at least one bit
		// with the mask, so a mask can cover several states at once.
		if (performers.Count == 0) return false;
		return performers.All(delegate(Performer performer) {
			return (performer.state.PerformerState & state) != 0;
		});
	}

	/// <summary>
	/// パフォーマーが待機する座標を返す
	/// </summary>
	/// <param name="performer"></param>
	public Vector3 GetPerformerWaitPoint(Performer performer) {
		return this.TransformPoint(performerWaitingPoint[performer.index]);
	}

	/// <summary>
	/// パフォーマーが次のパフォーマンスの定員を超えているか？
	/// </summary>
	public bool FullPerformer(Performer performer) {
		// For example, with a three-point startPoint, a performer at index 3 is beyond capacity
		// and this returns true.
		if (nextPerformance == null) return false;
		return nextPerformance.startPoint.Length <= performer.index;
	}

	/// <summary>
	/// メインボーカルか
	/// </summary>
	/// <param name="performer"></param>
	public bool IsSinger(Performer performer) {
		if (nowPerformance == null || nowPerformance.singer == null || nowPerformance.singer.Length <= performer.index) return false;
		return nowPerformance.singer[performer.index];
	}

	/// <summary>
	/// 見学者のモーション
	/// </summary>
	/// <param name="action"></param>
	/// <param name="period"></param>
	private void ActionVisitor(VisitorAction action, float period) {
		// A single target time is computed for all visitors so they act in sync; visitors with no
		// state are skipped.
		long time = GameController.GetAfterTime(period);
		foreach (Visitor visitor in visitorList) {
			if (visitor.state != null) {
				visitor.state.Action(action, time);
			}
		}
	}

	/// <summary>
	/// 見学者ノードを作成して返す
	/// </summary>
	private LinkedListNode<Visitor> _CreateVisitor(int index) {
		// The node is stored on the visitor so that the same node can move between the free and
		// active lists.
		Visitor visitor = new Visitor();
		visitor.index = index;
		visitor.node = new LinkedListNode<Visitor>(visitor);

		return visitor.node;
	}

	/// <summary>
	/// 見学者インデックスを再構成
	/// </summary>
	private void _ResetVisitorIndex() {

		//必要数
		int need = visitorDefines[visitorDefineIndex].waitPoints.Length;

		//現在の数
		int count = visitorList.Count + freeVisitorList.Count;

		//数が同じならなにもしない
		if (count == need) return;

		//freeListから必要なだけ取る
		if (count < need) {
			for (int i = count; i < need; i++) {
				//追加してから返す
				freeVisitorList.AddLast(this._CreateVisitor(i));
			}
		}
		//飽和してたらすべて詰める
		else {

			//見学者一覧を配列に格納する
			Visitor[] visitors = new Visitor[visitorList.Count];
			int j = 0;
			foreach (Visitor visitor in visitorList) {
				visitors[j++] = visitor;
			}
			
			//並び変える
			System.Array.Sort<Visitor>(visitors, new VisitorCompare());

			//詰める
			for (int i = 0; i < visitors.Length; i++) {
				visitors[i].index = i;
			}

			//validをクリア
			freeVisitorList.Clear();

			//必要数になるまで不足していたらvalid listに追加する
			for (int i = visitors.Length; i < need; i++) {
				//必要数まで追加して返す
				freeVisitorList.AddLast(this._CreateVisitor(i));
			}
		}
	}
	
	/// <summary>
	/// 見学者を作る
	/// </summary>
	public Visitor AssignVisitor(Character chara, VisitorState state) {
		//見学者一覧をチェック
		int count = visitorList.Count;

		// Caps spectators at maxVisitor; the first visitor resets to layout 0, later ones may
		// switch layout, and then the first free slot is moved to the active list.
		if (maxVisitor <= count) return null;

		//見学者がいないならインデックスをリセット
		if (count == 0) {
			this.visitorDefineIndex = 0;
			this._ResetVisitorIndex();
		}
		//不足分は見学者一覧を拡張
		else {
			this._ResizeVisitor();
		}

		var newNode = freeVisitorList.First;

		//freeから除外
		freeVisitorList.RemoveFirst();
		//見学者一覧に追加
		visitorList.AddLast(newNode);

		//見学者に状態を設定
		newNode.Value.chara = chara;
		newNode.Value.state = state;

		//返却
		return newNode.Value;
	}

	/// <summary>
	/// 見学者を解放する
	/// </summary>
	/// <param name="visitor"></param>
	public void ReleaseVisitor(Visitor visitor) {

		// Clears the slot's character and state, returns its node to the end of the free list,
		// then lets _ResizeVisitor shrink the layout and renumber seats.
		if (visitor != null) {
			//見学者ノード
			LinkedListNode<Visitor> node = visitor.node;
			//共通状態をクリア
			visitor.state = null;
			//キャットオブジェクトをクリア
			visitor.chara = null;
			//見学者一覧から除外
			visitorList.Remove(node);
			//無効見学者一覧に追加
			freeVisitorList.AddLast(node);

			//見学者一覧をリサイズ
			this._ResizeVisitor();
		}
	}

	/// <summary>
	/// 見学者一覧をリサイズする
	/// </summary>
	private void _ResizeVisitor() {

		// For example, with layouts of 4 and 8 seats and 4 visitors at index 0, 4 ≤ 4 moves to
		// index 1; with 3 visitors at index 1 and no show running, the previous layout's 4 seats
		// fit, so it steps back to 0; seats are rebuilt only when the index changed.
		int count = visitorList.Count;

		int prevIndex = this.visitorDefineIndex;
		//パフォーマンス中は定義を後退させない
		if (nowPerformance == null) {
			//定義後退処理
			while (visitorDefineIndex > 0 && count <= visitorDefines[visitorDefineIndex - 1].waitPoints.Length) {
				visitorDefineIndex--;
			}
		}

		//余裕が出来たら定義追加処理
		while (visitorDefines[visitorDefineIndex].waitPoints.Length <= count && count < this.maxVisitor) {
			visitorDefineIndex++;
		}

		//見学者インデックスを再構成
		if (prevIndex != visitorDefineIndex) {
			this._ResetVisitorIndex();
		}
	}

	/// <summary>
	/// 見学者が退場開始することを通知する
	/// </summary>
	public void _ExitVisitor() {

		//各見学者に退場開始を通知する
		foreach (Visitor visitor in visitorList) {
			// Every active visitor's state receives Quit, so each must still hold a state.
			visitor.state.Quit();
		}
	}

	public Vector3 GetVisitorPosition(Visitor visitor) {
		// Reads the cached world point of the visitor's seat in the current layout.
		return visitorDefines[visitorDefineIndex].waitPointsOnGame[visitor.index];
	}

	/// <summary>
	/// 近くのキャットを見学者として呼び寄せる
	/// </summary>
	private void _SummonVisitor() {
		//見学者がいっぱいなら誘わない
		if (visitorList.Count >= maxVisitor) return;

		//見学者とパフォーマーのキャラ
		Character[] exists = this.visitorList.Select(delegate(Visitor visitor) {
			return visitor.chara;
		}).Union(this.performers.Select(delegate(Performer performer) {
			return performer.chara;
		})).ToArray();

		//フリーキャラ探索
		Character[] catsToSummon = CatController.GetNearFreeWalkCat(transform.localPosition, maxVisitor, exists, true);

		//見学者として呼び寄せる
		foreach (Character cat in catsToSummon) {
			cat.ChangeState(CharaState.GotoDecoparts, new CharacterState_GotoDecoparts.em(objManager), false);
		}
	}

	/// <summary>
	/// 近くのキャットをパフォーマーとして呼び寄せる
	/// </summary>
	private void _SummonPerformer() {
		// Does nothing when the next performance is full or missing, or the stage is not fixed.
		if (IsMaxPerformer() || this.objManager == null || !this.objManager.IsFixed()) {
			return;
		}

		//見学者とパフォーマーのキャラを取得
		Character[] exists = this.visitorList.Select(delegate(Visitor visitor) {
			return visitor.chara;
		}).Union(this.performers.Select(delegate(Performer performer) {
			return performer.chara;
		})).ToArray();

		//パフォーマー足りないなら、ランダムで2-3匹集める
		Character[] needs = CatController.GetNearFreeWalkCat(transform.localPosition, UnityEngine.Random.Range(2, 4), exists, true);
		
		// When no free cat is found and performers are still short, the current visitors'
		// characters become the candidates.
		if (needs.Length <= 0) {
			if (this.performers.Count >= this.nextPerformance.startPoint.Length){
				return;
			}
			//見学者をパフォーマーに変える
			needs = this.visitorList.Select(delegate(Visitor visitor) {
				return visitor.chara;
			}).ToArray();
			if (needs.Length <= 0) {
				return;
			}
		}

		//パフォーマーを作る
		int prevCount = performers.Count;
		// For example, needing 3 with 1 present and 3 candidates gives min(3, 2) = 2, sent to
		// waiting slots 1 and 2, and the third candidate goes as a visitor if there is room.
		int summonCount = Mathf.Max(0, Mathf.Min(needs.Length, nextPerformance.startPoint.Length - prevCount));
		for (int i = 0; i < summonCount; i++) {
			Vector3 targetPos = this.RevisionTurn(performerWaitingPoint[i + prevCount]);
			needs[i].ChangeState(CharaState.GotoDecoparts, new CharacterState_GotoDecoparts.em(objManager, targetPos), false);
		}

		if (this.visitorList.Count < maxVisitor) {
			//見学者も集める
			for (int i = summonCount; i < needs.Length; i++) {
				needs[i].ChangeState(CharaState.GotoDecoparts, new CharacterState_GotoDecoparts.em(objManager), false);
			}
		}
	}

	private bool IsMaxPerformer() {
		if (nextPerformance == null)
			return true;
		return performers.Count >= nextPerformance.startPoint.Length;
	}

	/// <summary>
	/// Accepts only characters with no state or in GotoDecoparts, and returns a parameter for the
	/// first point within ENTRY_DISTANCE_LIMIT_SQR; waiting points are checked before entry points,
	/// so performer slots take priority.
	/// </summary>
	protected override DecopartsManager.Param IsUsable(Character chara) {

		//すべて使用中なら利用できない
		if (this.IsAllBusy()) return null;


		//他の行動中は利用できない
		if (chara.CurrentState != null && chara.CurrentState.State != CharaState.GotoDecoparts) return null;
		
		//近くにある待機位置・エントリー位置を探す
		Vector3 decoPartsLocalPos = this.RevisionTurn(chara.transform.localPosition - this.transform.localPosition);
		Vector3[][] points = new Vector3[][] { performerWaitingPoint, entryPoints };
		CharaState[] states = new CharaState[] { CharaState.Decoparts_IceStagePerfomer, CharaState.Decoparts_IceStage };
		for (int j = 0; j < points.Length; j++) {
			if (points[j] == null)
				continue;
			foreach (Vector3 p in points[j]) {
				if ((p - decoPartsLocalPos).sqrMagnitude > ENTRY_DISTANCE_LIMIT_SQR)
					continue;

				//利用可能ならパラメータ確保して
				RoutineParam param = new RoutineParam();
				return this.CreateParam(states[j], param);
			}
		}
		return null;
	}
}
