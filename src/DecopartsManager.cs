/*
 * Base MonoBehaviour for placed parts that cats come to use. While its ObjectManager reports the
 * part as fixed, the part registers one EntryGrid node per border cell into a static per-cell
 * table. GetUsableDecoparts reads that table around a character and picks a random part that is
 * usable and ready. Each frame, Update re-registers when the map id changes, calls OnChangeTurn
 * when the turn flag flips, runs the auto-attract timer and counts down the tap cooldown.
 * Subclasses supply entry points and usability through the virtual methods, and a static flag lets
 * only one part's BGM play at a time.
 */
using System.Collections.Generic;
using UnityEngine;

//おもちゃ、ごはん、ぶら下がりおもちゃ等の、猫がやって来る
//ものの親クラス
//ある対象に対して、とってきたり記録したり進めたり
//と、木のおもちゃをガリガリする、光る箱を開ける等も実装
public partial class DecopartsManager : MonoBehaviour
{
	public const float ENTRY_DISTANCE_LIMIT_SQR = 0.2f;
	/// <summary>
	/// ResetTapInterval sets m_WaitTapTimeSec to this value and Update counts it down, so taps are
	/// accepted again after about one second.
	/// </summary>
	public const float TAP_INTERVAL_TIME_SEC    = 1f;
	[SerializeField]
	public bool enableAutoAttact = false; // 自動呼び寄せ機能を稼動させるかどうか

	[System.NonSerialized]
	[HideInInspector]
	public bool Working = false;


	//使用する際の時間間隔
	[SerializeField]
	public int extraUseInterval = 0;

	/// <summary>
	/// Update subtracts deltaTime only while the value is above zero, so it can end slightly
	/// negative; IsTapEnable treats any value of zero or below as ready.
	/// </summary>
	[HideInInspector]
	public float m_WaitTapTimeSec = 0;  // タップ判定のインターバル時間

	[SerializeField]
	List<SoundManager.SE> m_tapSEList = null; // おもちゃをタップした時再生候補SEリスト

	//自分に関するObjectManager
	protected ObjectManager objManager;
	//マップの何マス分の範囲を取るか(例えば二x二なら2)
	protected int edgeLength;

	private bool                register = false;     // 登録済の場合
	/// <summary>
	/// Stays null until the first frame after registration, so that frame records the flag without
	/// firing OnChangeTurn.
	/// </summary>
	private bool?               beforeTurnFlag = null;// 1つ前のターンフラグ (オブジェクトか親が向きを変更した時は変化する)

	protected List<EntryGrid> entryGrids;

	/// <summary>
	/// Static table shared by every instance, indexed by map id. Each slot lists the EntryGrid
	/// nodes of all registered parts that touch that cell.
	/// </summary>
	static LinkedList<EntryGrid>[] decopartsMap = new LinkedList<EntryGrid>[1710];

	int gotoCount = 0;

	bool playingBgm = false;
	[SerializeField]
	protected SoundManager.SE bgm;
	[SerializeField]
	bool bgmLoop = false;

	static bool isPlayingBGMGlobal = false;

	[SerializeField]
	public int attracts = 1;

	[SerializeField]
	public int attractsWhenCall = 1;

	[SerializeField]
	public float minAutoAttractInterval = 60;

	[SerializeField]
	public float maxAutoAttractInterval = 120;

	[SerializeField]
	public int minAutoAttracts = 1;

	[SerializeField]
	public int maxAutoAttracts = 5;

	private float autoAttractInterval = -1;
	private int beforeMpaId = -1;

	/// <summary>
	/// Fills every slot up front, so lookups and AddLast never meet a null list.
	/// </summary>
	static DecopartsManager()
	{
		for (int i = 0; i < decopartsMap.Length; i++)
		{
			decopartsMap[i] = new LinkedList<EntryGrid>();
		}
	}

	/// <summary>
	/// One entry per border cell of the part. Its node is created once in Awake and reused, and a
	/// LinkedListNode can sit in only one list at a time. AddLast throws if the node is already in
	/// a list, which is why the part must unregister before it registers again.
	/// </summary>
	[System.Serializable]
	public class EntryGrid
	{
		[System.NonSerialized]
		public LinkedListNode<EntryGrid>    node;
		[System.NonSerialized]
		public DecopartsManager             manager;
		[System.NonSerialized]
		public int                          index;

		public Vector2Int offset;
	}

	public class Param
	{
		public readonly DecopartsManager manager;
		public readonly object param;
		public readonly CharacterState state;

		public Param(DecopartsManager manager_, object param_, CharacterState state_)
		{
			manager = manager_;
			param = param_;
			state = state_;
		}
	}

	//フィールド変化時
	protected virtual void OnChangePosition() { }
	//ターン変化時
	protected virtual void OnChangeTurn() { }

	//座標もしくは座標の配列を受け取り、その座標に変換して返す
	//ターン情報もこの時に入れておくこと (コールバックがよくわからんので)
	public Vector3 TransformPoint(Vector3 p)
	{
		// Mirrors first, then offsets. For example, p=(1,0,0) on a turned part at localPosition
		// (5,2,0) gives (4,2,0).
		p = RevisionTurn(p);

		p += this.transform.localPosition;
		return p;
	}

	public Vector3[] TransformPoint(List<Vector3> p)
	{
		return TransformPoint(p.ToArray());
	}

	public List<Vector3> TransformPointList(List<Vector3> p)
	{
		return new List<Vector3>(TransformPoint(p.ToArray()));
	}

	public Vector3[] TransformPoint(Vector3[] p)
	{
		return System.Array.ConvertAll(p, TransformPoint);
	}

	//与えられた座標をDecopartsのローカル座標に変換する
	public Vector3 InverseTransformPoint(Vector3 p)
	{
		// Undoes TransformPoint in reverse order; negating x is its own inverse, so a round trip
		// returns the original point.
		p -= this.transform.localPosition;
		return RevisionTurn(p);
	}

	//参照しやすそうなステートらを入れて使用可能か返す
	//そばにやって来て使用可能な状態になるまでの時点でのチェック
	protected virtual Param IsUsable(Character chara)
	{
		return null;
	}

	//反転フラグを取得する
	public bool IsTurned()
	{
		// A missing ObjectManager counts as not turned.
		return objManager != null ? objManager.TurnFlag : false;
	}

	//使用が可能かチェック
	//とりのぼりごと等で重なっていようが予約さえすれば使えるものの処理が困る
	//なので内部的にそれを使うような場合は、
	//IsDecopatrsUsable => IsReadyの順にチェックをかけること
	public bool IsReady()
	{
		//ステートをすべてチェックし、使用中だったらスルー
		if (objManager != null && objManager.IsReady())
		{
			return true;
		}

		return false;
	}

	public virtual bool UsedQueueSystem() {
		return false;
	}

	//反転座標変換
	public Vector3 RevisionTurn(Vector3 p)
	{
		if (!IsTurned())
		{
			return p;
		}
		
		p.x = -p.x;
		return p;
	}

	//反転座標変換
	public Vector3[] RevisionTurn(Vector3[] p)
	{
		return System.Array.ConvertAll(p, v => RevisionTurn(v));
	}

	//反転座標変換
	public List<Vector3> RevisionTurn(List<Vector3> p)
	{
		List<Vector3> q = new List<Vector3>();
		foreach (Vector3 v in p)
		{
			q.Add(RevisionTurn(v));
		}
		return q;
	}

	//タップ可能かどうか
	public bool IsTapEnable()
	{
		return (m_WaitTapTimeSec <= 0f);
	}

	//タップ時間リセット
	public void ResetTapInterval()
	{
		m_WaitTapTimeSec = TAP_INTERVAL_TIME_SEC;
	}

	//アニメーションが再生されているかどうか(デコパーツのみが再生しているか)
	public virtual bool IsPlayingAnimation()
	{
		return false;
	}

	//アニメーションが再生できるか(デコパーツと猫を含めて)
	public virtual bool IsAnimationEnable()
	{
		return true;
	}

	//エントリーポイントが使用中かどうか
	public virtual bool IsBusy()
	{
		return false;
	}

	public virtual bool IsAllBusy()
	{
		return false;
	}

	//エントリーポイント単位での、使用中かどうか
	public virtual bool IsBusyByEntryPoint(int entryPointIndex)
	{
		return false;
	}

	public bool IsWearingEnable()
	{
		if (DecopartsBlackList.WearingBlackList.Contains(this.transform.name))
			return false;
		return true;
	}

	//エントリーポイントを返す
	public virtual Vector3[] GetEntryPoints()
	{
		return null;
	}

	//タップアクション(現在は音だけ)
	public virtual void TapAction()
	{
		if (m_tapSEList != null && m_tapSEList.Count > 0)
		{
			// The int overload of Random.Range excludes its upper bound, so the index stays in
			// 0..Count-1.
			int index = UnityEngine.Random.Range(0, m_tapSEList.Count);
			SoundManager.SE se  = m_tapSEList[index];
			EL_Singleton<SoundManager>.GetInstance().Play(se);
		}
	}

	//使えるかどうかの処理
	//(窓が空いているかなどもこいつで調べる)
	public bool CanUsing()
	{
		Vector3[] p = GetEntryPoints();
		// A null or empty entry-point array means the part cannot be used right now.
		return p != null && p.Length > 0;
	}

	//猫たちが探す前のデコパーツ抽出
	//これを使用する箇所は、マップ上にデコパーツがいることが前提となっています
	//猫 > 猫の周囲9マス内を取得 > そのマスの中から障害物が無く、エントリーポイントに到達できる
	//デコパーツをピック > 見つかったら返す
	public static DecopartsManager.Param GetUsableDecoparts(Character chara)
	{
		Vector3 p = chara.transform.localPosition;
		// The map returns -1 for neighbour cells that do not exist, and the loop below skips them.
		int[] neighbors = MapController.GetAdjustGrid(p);
		if (neighbors.Length == 0)
			return null;

		List<DecopartsManager> decopartss = new List<DecopartsManager>();

		foreach (int index in neighbors)
		{
			if (index == -1)
				continue;
			var entryEnum = decopartsMap[index].GetEnumerator();
			while (entryEnum.MoveNext())
			{
				EntryGrid e = entryEnum.Current;
				// A part with several entry grids can appear in more than one neighbouring cell,
				// so it is added only once.
				if (decopartss.IndexOf(e.manager) == -1)
				{
					decopartss.Add(e.manager);
				}
			}
		}


		if (decopartss.Count == 0)
		{
			return null;
		}
		
		// Shuffling means that, among several candidates, the one returned varies from call to
		// call.
		ArrayUtility_.Shuffle(decopartss);

		foreach (DecopartsManager decoparts in decopartss)
		{
			if (!decoparts.IsWearingEnable()) {
				if (!chara.m_AccessoryManager.CanUnset()) {
					//もし猫が何も装備していない場合は間置きを選出し、使用できないようにする
					continue;
				}
			}
			// IsUsable is checked before IsReady, the order the comment on IsReady asks for. The
			// first part passing both is recorded as the character's last used part.
			DecopartsManager.Param param = decoparts.IsUsable(chara);
			if (param != null && decoparts.IsReady()) {
				chara.LastUseDecoparts = decoparts;
				return param;
			}
		}

		return null;
	}

	protected Param CreateParam(CharacterState state, object param)
	{
		return new Param(this, param, state);
	}

	protected virtual void SetEntryGrid()
	{
		if (entryGrids == null)
		{
			entryGrids = new List<EntryGrid>();
		}

		// Only border cells of the edgeLength square become entry grids. With edgeLength 3, the
		// centre (1,1) is skipped and 8 grids remain; with 1 there is a single grid at (0,0).
		// Negating x makes the grids extend toward minus x from the base cell.
		for (int i = 0; i < edgeLength * edgeLength; i++)
		{
			int x = i % edgeLength;
			int z = i / edgeLength;

			if (x != 0
			 && x != edgeLength - 1
			 && z != 0
			 && z != edgeLength - 1)
			{
				continue;
			}


			EntryGrid eg = new EntryGrid();
			eg.offset = new Vector2Int(-x, z);
			entryGrids.Add(eg);
		}


	}

	/// <summary>
	/// おもちゃが自分から猫へアクセプトしてもいいならtrue
	/// </summary>
	public virtual bool AcceptableFromQueue() {
		return false;
	}


	protected virtual void Awake()
	{
		//オブジェクトマネージャーを取得し、オブジェクトサイズを参照
		//1マスごとだったら1, 2マスごとは2より大きい奇数が入ります
		//登録した場合、参照してたリストから自分を消して、乗っているマス目を書き換えてリストに入れなおす。
		objManager = this.GetComponent<ObjectManager>();
		// Requires an ObjectManager on the same GameObject; the size read here decides how many
		// entry grids are created.
		edgeLength = objManager.EdgeLength();
		SetEntryGrid();
		for (int i = 0; i < entryGrids.Count; i++)
		{
			EntryGrid e = entryGrids[i];
			e.manager = this;
			e.index = i;
			e.node = new LinkedListNode<EntryGrid>(e);
		}

		// The float overload of Random.Range includes both ends, so the first auto-attract wait
		// lies between the min and max intervals.
		autoAttractInterval = Random.Range(minAutoAttractInterval, maxAutoAttractInterval);
	}

	protected virtual void Update()
	{
		// While not fixed, the part is taken off the table, so searches cannot find it.
		if (!objManager.IsFixed())
		{
			_UnregisterMap();
			return;
		}
		int mapId = objManager.m_MapId;
		// A map-id change unregisters before registering, because each node can belong to only one
		// list.
		if (mapId != beforeMpaId || !register)
		{
			_UnregisterMap();
			_RegisterMap();
			beforeMpaId = mapId;
		}


		//登録済だったらターンフラグの確認を行い
		//変化していたら座標の計算を行うようにする
		if (register)
		{
			bool turnChanged = objManager.TurnFlag;
			if (beforeTurnFlag.HasValue && beforeTurnFlag != turnChanged)
			{
				OnChangeTurn();
			}
			beforeTurnFlag = turnChanged;
		}

		if (enableAutoAttact)
		{
			float deltaTime = Time.deltaTime;
			autoAttractInterval -= deltaTime;
			if (autoAttractInterval < 0)
			{
				// The upper bound is exclusive, so the +1 makes maxAutoAttracts reachable; with 1
				// and 5, any count from 1 to 5 can be chosen.
				int rate = Random.Range(minAutoAttracts, maxAutoAttracts + 1);
				CatController.GotoFreeCatToDecoparts(objManager, false, rate);
				autoAttractInterval = Random.Range(minAutoAttractInterval, maxAutoAttractInterval);
			}
		}

		//タップインターバルをアップデート
		if (m_WaitTapTimeSec > 0f)
		{
			float deltaTime = Time.deltaTime;
			m_WaitTapTimeSec -= deltaTime;
		}
	}

	//登録
	void _RegisterMap()
	{
		if (register)
		{
			return;
		}

		//登録フラグを立て、ObjectManagerによって取得した
		//オブジェクトの占有マス目を取得し、マス目の名前を割り出す。現在扱えるのはおおむね3マスまで
		//登録
		register = true;

		Vector2Int baseMapCoord = MapController.GetCoordinateByMapId(objManager.m_MapId);
		foreach(var c in entryGrids)
		{
			// Grids whose cell falls outside the map are not added, so their node.List stays null.
			Vector2Int tempCoord = baseMapCoord + c.offset;
			//画面外だったら飛ばす
			if (!MapController.Inside(tempCoord)) {
				continue;
			}

			int tempMapId = MapController.GetMapId(tempCoord);
			decopartsMap[tempMapId].AddLast(c.node);
		}
		//デコパーツの位置が確定したんだぞ、という処理
		OnChangePosition();
	}

	//GameCenterでの置き物情報送信の際、必要。
	public Vector3 GetCenter() {
		// Shifts the ObjectManager centre by -EdgeLength on z.
		return objManager.GetCenter() + new Vector3(0,0,-objManager.EdgeLength());
	}

	//マップ登録解除
	void _UnregisterMap()
	{
		if (!register)
		{
			return;
		}

		//登録解除
		register = false;
		foreach (var c in entryGrids)
		{
			var node = c.node;
			LinkedList<EntryGrid> list = node.List;
			// Nodes skipped at registration because their cell was off the map have no list.
			if (list != null)
				list.Remove(node);
		}
	}

	public static void ResetStaticValues()
	{
		// Empties every cell list but leaves each instance's register flag as it was.
		foreach (LinkedList<EntryGrid> list in decopartsMap)
		{
			list.Clear();
		}
	}

	protected Vector3 NormalizePositionOnMap(Vector3 p)
	{
		// z is set from y. For example, y=2 with EdgeLength 3 gives z=-1.01.
		p.z = p.y - GetComponent<ObjectManager>().EdgeLength() + -0.01f;
		return p;
	}

	protected List<Vector3> NormalizePositionOnMap(List<Vector3> ps)
	{
		List<Vector3> newPss = new List<Vector3>();
		foreach (Vector3 p in ps)
		{
			Vector3 newP = new Vector3(p.x, p.y, p.y - GetComponent<ObjectManager>().EdgeLength() + -0.01f);
			newPss.Add(newP);
		}
		return newPss;
	}
	
	public void AquireGotoDecoparts()
	{
		// Counts characters heading to this part. There is no lower or upper bound, so each Aquire
		// call needs a matching Release.
		gotoCount++;
	}

	public void ReleaseGotoDecoparts()
	{
		gotoCount--;
	}

	public int GetGotoDecopartsChara()
	{
		return gotoCount;
	}

	void OnDisable()
	{
		// Releases this part's hold on the shared BGM flag whenever the component is disabled.
		StopBGM();
	}

	protected void PlayBGM()
	{
		SoundManager soundManager = EL_Singleton<SoundManager>.GetInstance();
		// Plays only if this sound is not already playing, no part holds the global flag, and the
		// player preference allows BGM.
		if (!soundManager.IsPlayingSE(this.bgm) && !DecopartsManager.isPlayingBGMGlobal && PrefsAccessor.GetUseBGM())
		{
			if (bgmLoop)
			{
				soundManager.PlayLoop(this.bgm);
			}
			else
			{
				soundManager.Play(this.bgm);
			}
			this.playingBgm = true;
			isPlayingBGMGlobal = true;

			//現在BGMがDecopartstoy以外だったらフェードアウトで鳴らす
			GameObject currentBgmObject = soundManager.getCurrentBGM();
			// The game BGM is faded out only when the current clip is named "BGM_Game".
			if (currentBgmObject != null && currentBgmObject.GetComponent<AudioSource>().clip.name == "BGM_Game")
			{
				soundManager.FadeoutBGM(0.1f);
			}
		}
	}

	protected void StopBGM()
	{
		// Only the part that started the BGM clears the global flag, so stopping from another part
		// does nothing.
		if (!this.playingBgm)
		{
			return;
		}

		this.playingBgm = false;
		isPlayingBGMGlobal = false;

		SoundManager soundManager = EL_Singleton<SoundManager>.GetInstance();
		GameObject currentBgmObject = soundManager.getCurrentBGM();
		if (currentBgmObject == null)
		{
			// When no BGM object is current, BGM_Game_DL is faded back in over one second.
			soundManager.FadeinBGM(1f, BGMClips.BGM_Game_DL);
		}

		if (soundManager.IsPlayingSE(this.bgm))
		{
			soundManager.StopSE(this.bgm);
		}
	}
}
