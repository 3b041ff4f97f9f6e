using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of a character's states. A state runs Routine as a coroutine on the character: each helper
/// below that starts a move or a motion ("...Async", Goto..., Wait..., RunAsyncAndBlockedResume)
/// blocks the routine until it is done, from the routine's next yield on; several started before one
/// yield run one after another. Interrupts registered by a state are checked every frame and replace
/// the routine when their condition holds. When the routine ends the character takes its next state.
/// </summary>
public class CharacterStateBase
{
	/// <summary>
	/// Speed and height of a jump when the caller gives none (units per second, units).
	/// </summary>
	public const float DEFAULT_JUMP_SPEED = 7.2f;
	public const float DEFAULT_JUMP_HEIGHT = 3.4f;

	/// <summary>
	/// Local position of the shadow under the character.
	/// </summary>
	public static readonly Vector3 DEFAULT_SHADOW_LOCALPOSITION = Vector3.zero;

	/// <summary>
	/// Speeds used when the character has none set (units per second).
	/// </summary>
	const float DEFAULT_WALK_SPEED = 2f;
	const float DEFAULT_RUN_SPEED = 5f;

	public readonly CharacterState State;
	public readonly CharacterStateType StateType;

	/// <summary>
	/// How a change to another state is applied.
	/// </summary>
	public Character.ROUTINE_TRAITS RoutineTraits = Character.ROUTINE_TRAITS.None;

	/// <summary>
	/// What a tap on the character does in this state (null: the character's default).
	/// </summary>
	public TapReactionContext DefaultTapReaction;

	protected Character character;
	protected CharacterAnimeManager animeManager;

	/// <summary>
	/// One routine of the run: the state's, an interrupt's or one a helper started.
	/// </summary>
	class Frame
	{
		public IEnumerator routine;
		public Action onFinished;
		public bool move;
	}

	class Interrupt
	{
		public Func<bool> condition;
		public Func<IEnumerator> routine;
	}

	readonly List<Frame> m_Stack = new List<Frame>();
	readonly List<Frame> m_Started = new List<Frame>();
	readonly List<Interrupt> m_Interrupts = new List<Interrupt>();
	bool m_Interrupted;
	bool m_Ended;
	Coroutine m_Coroutine;

	ObjectManager m_MoveTarget;
	Vector3 m_MoveTargetPosition;
	int m_MoveTargetMapId;
	bool m_ObjectMoved;

	public CharacterStateBase(Character chara, CharacterAnimeManager anime, CharacterState state, CharacterStateType type)
	{
		character = chara;
		animeManager = anime;
		State = state;
		StateType = type;
	}

	/// <summary>
	/// What the state was started with (the Routine's param).
	/// </summary>
	public object StateParam { get; private set; }

	/// <summary>
	/// True while a move (walk, run or jump) of the state is under way.
	/// </summary>
	public bool IsMoving
	{
		get { return m_Stack.Exists(f => f.move) || m_Started.Exists(f => f.move); }
	}

	/// <summary>
	/// Chances of the optional motions (the character's master data).
	/// </summary>
	protected CharaAnimeOptionParam.InnerClass Param
	{
		get { return character.Param; }
	}

	/// <summary>
	/// The state's work. param comes from the one who changed to the state; resumed is true when
	/// the state is restored from saved data. A state without work ends at once.
	/// </summary>
	public virtual IEnumerator Routine(object param, bool resumed)
	{
		yield break;
	}

	/// <summary>
	/// Called once when the state ends: its routine finished, it was changed or the character went.
	/// </summary>
	protected virtual void OnLeave()
	{
	}

	#region run

	/// <summary>
	/// Starts the routine on the character (from the next frame).
	/// </summary>
	internal void Begin(object param, bool resumed)
	{
		StateParam = param;
		m_Stack.Add(new Frame { routine = Routine(param, resumed) });
		m_Coroutine = character.StartCoroutine(Drive());
	}

	/// <summary>
	/// Stops the state where it is.
	/// </summary>
	internal void End()
	{
		if (m_Ended)
		{
			return;
		}
		m_Ended = true;
		if (m_Coroutine != null && character)
		{
			character.StopCoroutine(m_Coroutine);
		}
		m_Stack.Clear();
		m_Started.Clear();
		OnLeave();
	}

	IEnumerator Drive()
	{
		yield return null;
		while (!m_Ended)
		{
			Frame top = null;
			bool moved = false;
			try
			{
				CheckInterrupts();
				if (m_Stack.Count > 0)
				{
					top = m_Stack[m_Stack.Count - 1];
					moved = top.routine.MoveNext();
				}
			}
			catch (Exception)
			{
				// The state cannot go on: the character takes its next state, the engine reports.
				Finish();
				throw;
			}
			if (m_Ended)
			{
				yield break;
			}
			if (top == null)
			{
				Finish();
				yield break;
			}
			if (!moved)
			{
				m_Stack.Remove(top);
				PushStarted();
				if (top.onFinished != null)
				{
					top.onFinished();
				}
				continue;
			}
			PushStarted();
			object current = top.routine.Current;
			if (current is IEnumerator)
			{
				m_Stack.Add(new Frame { routine = (IEnumerator)current, move = top.move });
				continue;
			}
			yield return current;
		}
	}

	void CheckInterrupts()
	{
		if (m_Interrupted)
		{
			return;
		}
		foreach (var interrupt in m_Interrupts)
		{
			if (interrupt.condition())
			{
				m_Interrupted = true;
				m_Stack.Clear();
				m_Started.Clear();
				m_Stack.Add(new Frame { routine = interrupt.routine() });
				return;
			}
		}
	}

	void PushStarted()
	{
		// The first started runs first.
		for (int i = m_Started.Count - 1; i >= 0; i--)
		{
			m_Stack.Add(m_Started[i]);
		}
		m_Started.Clear();
	}

	void Finish()
	{
		if (m_Ended)
		{
			return;
		}
		End();
		character.OnStateEnded(this);
	}

	/// <summary>
	/// Starts a blocking piece of work.
	/// </summary>
	void Run(IEnumerator routine, bool move = false, Action onFinished = null)
	{
		m_Started.Add(new Frame { routine = routine, move = move, onFinished = onFinished });
	}

	#endregion

	#region state

	protected void ChangeState(CharacterState state)
	{
		character.ChangeState(state);
	}

	/// <summary>
	/// When condition holds, the routine stops and routine runs in its place.
	/// </summary>
	protected void RegisterInterrupt(Func<bool> condition, Func<IEnumerator> routine)
	{
		m_Interrupts.Add(new Interrupt { condition = condition, routine = routine });
	}

	/// <summary>
	/// Runs routine; the state's routine resumes when it is done, then onFinished is called.
	/// </summary>
	protected void RunAsyncAndBlockedResume(IEnumerator routine, Action onFinished = null)
	{
		Run(routine, false, onFinished);
	}

	/// <summary>
	/// Watches an object the character walks to: if the player moves it, the walk ends.
	/// </summary>
	protected void RegisterMoveTarget(ObjectManager target)
	{
		m_MoveTarget = target;
		ResetObjectMoved();
	}

	protected void UnregisterMoveTarget()
	{
		m_MoveTarget = null;
		m_ObjectMoved = false;
	}

	protected bool IsObjectMoved()
	{
		if (m_ObjectMoved || ReferenceEquals(m_MoveTarget, null))
		{
			return m_ObjectMoved;
		}
		if (!m_MoveTarget || m_MoveTarget.m_MapId != m_MoveTargetMapId || m_MoveTarget.transform.localPosition != m_MoveTargetPosition)
		{
			m_ObjectMoved = true;
		}
		return m_ObjectMoved;
	}

	protected void ResetObjectMoved()
	{
		m_ObjectMoved = false;
		if (m_MoveTarget)
		{
			m_MoveTargetMapId = m_MoveTarget.m_MapId;
			m_MoveTargetPosition = m_MoveTarget.transform.localPosition;
		}
	}

	/// <summary>
	/// True when the character cannot walk anywhere from where it stands (shut in by objects).
	/// </summary>
	protected bool IsNotMovable()
	{
		if (IsNotMovableLight())
		{
			return true;
		}
		if (!HasMap())
		{
			return false;
		}
		int current = MapController.Position2NearMapId(GetPosition());
		bool jump, highcost;
		foreach (int d in sNeighbours)
		{
			if (MapController.IsMovable(current, current + d, out jump, out highcost))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True when the character stands on a cell it cannot walk on (an object was put there).
	/// </summary>
	protected bool IsNotMovableLight()
	{
		if (!HasMap())
		{
			return false;
		}
		int current = MapController.Position2NearMapId(GetPosition());
		return !MapController.IsThroughObject(MapController.m_MapGrid[current]);
	}

	/// <summary>
	/// Glad motion, then back to walking.
	/// </summary>
	protected IEnumerator GladAndQuitRoutine()
	{
		PlayAnimeAsync(CharaAnime.Glad, 2, false);
		yield return null;
		ChangeState(CharacterState.Walk);
		yield return null;
	}

	/// <summary>
	/// Jumps to the nearest cell it can walk on and goes on there.
	/// </summary>
	protected IEnumerator JumpToSpaceRoutine()
	{
		if (HasMap())
		{
			Vector3 position = GetPosition();
			int nearest = -1;
			float nearestDistance = float.MaxValue;
			for (int i = 0; i < MapController.m_MapGrid.Length; i++)
			{
				if (!MapController.IsThroughObject(MapController.m_MapGrid[i]))
				{
					continue;
				}
				float distance = ((Vector2)(GetPositionByMapId(i) - position)).sqrMagnitude;
				if (distance < nearestDistance)
				{
					nearest = i;
					nearestDistance = distance;
				}
			}
			if (nearest >= 0)
			{
				SetLookDirection(GetPositionByMapId(nearest));
				PlayJumpMotionAsync(GetPositionByMapId(nearest), DEFAULT_JUMP_SPEED, DEFAULT_JUMP_HEIGHT);
				yield return null;
			}
		}
		ChangeState(CharacterState.Walk);
		yield return null;
	}

	#endregion

	#region position

	/// <summary>
	/// Sets the depth (z) of a position on the map from its height: lower is nearer.
	/// </summary>
	public static Vector3 NormalizePosition(Vector3 position)
	{
		position.z = position.y;
		return position;
	}

	public static Vector3 NormalizePosition(float x, float y)
	{
		return new Vector3(x, y, y);
	}

	protected Vector3 GetPosition()
	{
		return character.transform.localPosition;
	}

	/// <summary>
	/// Where a character stands on a map cell.
	/// </summary>
	protected Vector3 GetPositionByMapId(int mapId)
	{
		return MapController.GetCharaWalkPositionByMapID(mapId);
	}

	protected void SetPosition(Vector3 position)
	{
		character.transform.localPosition = position;
	}

	protected void SetNormalizePosition()
	{
		SetPosition(NormalizePosition(GetPosition()));
	}

	protected void SetNormalizePosition(Vector3 position)
	{
		SetPosition(NormalizePosition(position));
	}

	protected void SetRotate(float angle)
	{
		character.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
	}

	/// <summary>
	/// Faces the target: left or right, and back when it is higher up.
	/// </summary>
	protected void SetLookDirection(Vector3 target)
	{
		Vector3 d = target - GetPosition();
		if (Mathf.Abs(d.y) > 0.01f)
		{
			character.IsBack = d.y > 0f;
		}
		SetLookDirectionLR(target);
	}

	/// <summary>
	/// Faces left or right toward the target, keeping front or back.
	/// </summary>
	protected void SetLookDirectionLR(Vector3 target)
	{
		float dx = target.x - GetPosition().x;
		if (Mathf.Abs(dx) > 0.01f)
		{
			character.Direction = dx < 0f ? Character.DIRECTION.Left : Character.DIRECTION.Right;
		}
	}

	protected void SetLookDirectionLR(ObjectManager target)
	{
		SetLookDirectionLR(target.transform.localPosition);
	}

	protected void HideShadow()
	{
		animeManager.SetActiveShadow(false);
	}

	protected void RestoreShadow()
	{
		animeManager.SetActiveShadow(true);
		if (animeManager.shadow != null)
		{
			animeManager.shadow.transform.localPosition = DEFAULT_SHADOW_LOCALPOSITION;
		}
	}

	#endregion

	#region move

	/// <summary>
	/// Runs along the map to a cell: where characters stand on it, or its own point (normalize
	/// false, as a worker stands at the entry of a building).
	/// </summary>
	protected void GotoRunning(int mapId, bool normalize = true)
	{
		Vector3 target = normalize ? GetPositionByMapId(mapId) : MapController.GetPositionByMapID(mapId);
		GotoAlongMap(mapId, target, true);
	}

	/// <summary>
	/// Runs along the map to the nearest of the cells at offsets from an object's cell.
	/// </summary>
	protected void GotoRunning(ObjectManager target, Vector2Int[] offsets)
	{
		int mapId = NearestCell(target, offsets);
		GotoAlongMap(mapId, GetPositionByMapId(mapId), true);
	}

	/// <summary>
	/// Runs along the map to the nearest of the points (relative to an object).
	/// </summary>
	protected void GotoRunning(ObjectManager target, Vector3[] points)
	{
		Vector3 basePosition = target.transform.localPosition;
		Vector3 nearest = basePosition + points[0];
		foreach (var point in points)
		{
			if (((Vector2)(basePosition + point - GetPosition())).sqrMagnitude < ((Vector2)(nearest - GetPosition())).sqrMagnitude)
			{
				nearest = basePosition + point;
			}
		}
		nearest = NormalizePosition(nearest);
		GotoAlongMap(HasMap() ? MapController.Position2NearMapId(nearest) : -1, nearest, true);
	}

	/// <summary>
	/// Runs along the map to a point relative to an object (normalize: set its depth).
	/// </summary>
	protected void GotoRunning(ObjectManager target, Vector3 point, bool normalize)
	{
		Vector3 position = target.transform.localPosition + point;
		if (normalize)
		{
			position = NormalizePosition(position);
		}
		GotoAlongMap(HasMap() ? MapController.Position2NearMapId(position) : -1, position, true);
	}

	protected void GotoWalk(ObjectManager target, Vector2Int[] offsets)
	{
		int mapId = NearestCell(target, offsets);
		GotoAlongMap(mapId, GetPositionByMapId(mapId), false);
	}

	/// <summary>
	/// Runs straight to a position; keepAnime goes on running at the end (a next move follows).
	/// </summary>
	protected void GotoRunningLiner(Vector3 position, bool normalize, bool keepAnime = false)
	{
		GotoRunningLiner(new[] { position }, normalize, keepAnime);
	}

	protected void GotoRunningLiner(Vector3[] positions, bool normalize, bool keepAnime)
	{
		StartMove(Points(positions, normalize), RunSpeed(1f), CharaAnime.Run, keepAnime, true);
	}

	/// <summary>
	/// Runs straight to a position; keepDirection leaves the facing as it is.
	/// </summary>
	protected void GotoRunningLinerNoDirection(Vector3 position, bool normalize, bool keepAnime, bool keepDirection)
	{
		StartMove(Points(new[] { position }, normalize), RunSpeed(1f), CharaAnime.Run, keepAnime, !keepDirection);
	}

	/// <summary>
	/// Runs straight to a position as given (depth not set from height), at speed times the run speed.
	/// </summary>
	protected void GotoRunningLinerNoNormalize(Vector3 position, bool keepAnime = false, float speed = 1f)
	{
		StartMove(Points(new[] { position }, false), RunSpeed(speed), CharaAnime.Run, keepAnime, true);
	}

	/// <summary>
	/// Walks straight to a position, then calls onArrived.
	/// </summary>
	protected void GotoWalkLiner(Vector3 position, Action onArrived = null)
	{
		StartMove(Points(new[] { position }, true), WalkSpeed(), CharaAnime.Walk, false, true, onArrived);
	}

	/// <summary>
	/// Walks straight through via to position.
	/// </summary>
	protected void GotoWalkLiner(Vector3 via, Vector3 position)
	{
		GotoWalkLiner(new[] { via, position });
	}

	protected void GotoWalkLiner(Vector3[] positions)
	{
		StartMove(Points(positions, true), WalkSpeed(), CharaAnime.Walk, false, true);
	}

	protected void GotoWalkLinerNoNormalize(Vector3 position, Action onArrived = null)
	{
		StartMove(Points(new[] { position }, false), WalkSpeed(), CharaAnime.Walk, false, true, onArrived);
	}

	/// <summary>
	/// Jumps along an arc jumpHeight above the higher end.
	/// </summary>
	protected void PlayJumpMotionAsync(Vector3 position, float moveSpeed, float jumpHeight = DEFAULT_JUMP_HEIGHT)
	{
		Run(JumpRoutine(null, position, moveSpeed, jumpHeight), true);
	}

	/// <summary>
	/// Jumps to offset from a base read each frame (an object that moves).
	/// </summary>
	protected void PlayJumpMotionToDynamicObjectAsync(Func<Vector3> getBase, Vector3 offset, float moveSpeed, float jumpHeight)
	{
		Run(JumpRoutine(getBase, offset, moveSpeed, jumpHeight), true);
	}

	/// <summary>
	/// Jumps to a position on the map (debug: the cats jump to where the camera looks).
	/// </summary>
	protected void Jump(Vector3 position)
	{
		position = NormalizePosition(position);
		SetLookDirection(position);
		PlayJumpMotionAsync(position, DEFAULT_JUMP_SPEED, DEFAULT_JUMP_HEIGHT);
	}

	float WalkSpeed()
	{
		return character.WalkSpeed > 0f ? character.WalkSpeed : DEFAULT_WALK_SPEED;
	}

	float RunSpeed(float scale)
	{
		return (character.RunningSpeed > 0f ? character.RunningSpeed : DEFAULT_RUN_SPEED) * scale;
	}

	static List<Vector3> Points(Vector3[] positions, bool normalize)
	{
		var list = new List<Vector3>();
		foreach (var p in positions)
		{
			list.Add(normalize ? NormalizePosition(p) : p);
		}
		return list;
	}

	void StartMove(List<Vector3> points, float speed, CharaAnime anime, bool keepAnime, bool setDirection, Action onArrived = null)
	{
		Run(MoveRoutine(points, null, speed, anime, keepAnime, setDirection), true, onArrived);
	}

	/// <summary>
	/// Goes along the map cells to mapId, then straight to target. Without a way over the map (or a
	/// map) it goes straight.
	/// </summary>
	void GotoAlongMap(int mapId, Vector3 target, bool running)
	{
		var points = new List<Vector3>();
		var jumps = new List<bool>();
		if (mapId >= 0 && HasMap())
		{
			List<int> path = FindPath(MapController.Position2NearMapId(GetPosition()), mapId, jumps);
			if (path != null)
			{
				foreach (int cell in path)
				{
					points.Add(GetPositionByMapId(cell));
				}
			}
			else
			{
				jumps.Clear();
			}
		}
		if (points.Count == 0 || points[points.Count - 1] != target)
		{
			points.Add(target);
			jumps.Add(false);
		}
		Run(MoveRoutine(points, jumps, running ? RunSpeed(1f) : WalkSpeed(), running ? CharaAnime.Run : CharaAnime.Walk, false, true), true);
	}

	IEnumerator MoveRoutine(List<Vector3> points, List<bool> jumps, float speed, CharaAnime anime, bool keepAnime, bool setDirection)
	{
		for (int i = 0; i < points.Count; i++)
		{
			Vector3 target = points[i];
			if (jumps != null && jumps[i])
			{
				SetLookDirection(target);
				yield return JumpRoutine(null, target, DEFAULT_JUMP_SPEED, 1.2f);
				continue;
			}
			if (setDirection)
			{
				SetLookDirection(target);
			}
			animeManager.PlayLoop(anime, true);
			Vector3 from = GetPosition();
			float length = ((Vector2)(target - from)).magnitude;
			float moved = 0f;
			while (moved < length)
			{
				// The walk ends when the player moves the object the character walks to.
				if (IsObjectMoved())
				{
					yield break;
				}
				moved += speed * Time.deltaTime;
				SetPosition(Vector3.Lerp(from, target, moved / length));
				if (moved < length)
				{
					yield return null;
				}
			}
			SetPosition(target);
		}
		if (!keepAnime)
		{
			animeManager.PlayLoop(CharaAnime.Wait, true);
		}
	}

	/// <summary>
	/// Jump: take-off, an arc over Bezier points with the shadow fading out and in, landing.
	/// </summary>
	IEnumerator JumpRoutine(Func<Vector3> getBase, Vector3 toPosition, float moveSpeed, float jumpHeight)
	{
		Vector3 fromPosition = GetPosition();
		Func<Vector3> getTarget = () => getBase != null ? getBase() + toPosition : toPosition;
		animeManager.Play(CharaAnime.Jump1, null);
		yield return WaitRoutine(animeManager.GetAnimeLength(CharaAnime.Jump1));
		animeManager.SetFrame(CharaAnime.Jump1, animeManager.GetFrameCount(CharaAnime.Jump1) - 1);

		Vector3 target = getTarget();
		var path = new Bezier2(fromPosition, MiddlePoint(fromPosition, target, jumpHeight), target);
		float time = Mathf.Max(path.GetLength() / Mathf.Max(moveSpeed, 0.01f), 0.01f);
		GameObject shadow = animeManager.shadow;
		bool shadowActive = shadow != null && shadow.activeSelf;
		float t = 0f;
		while (t < time)
		{
			t += Time.deltaTime;
			float a = Mathf.Clamp01(t / time);
			if (getBase != null)
			{
				target = getTarget();
				path = new Bezier2(fromPosition, MiddlePoint(fromPosition, target, jumpHeight), target);
			}
			// The shadow fades out over the first fifth of the jump and back over the last.
			if (shadowActive)
			{
				shadow.SetActive(a < 0.2f || a > 0.8f);
			}
			SetPosition(path.GetPointAtTime(a));
			if (t < time)
			{
				yield return null;
			}
		}
		SetPosition(getTarget());
		if (shadowActive)
		{
			shadow.SetActive(true);
		}
		animeManager.Play(CharaAnime.Jump3, null);
		yield return WaitRoutine(animeManager.GetAnimeLength(CharaAnime.Jump3));
	}

	static Vector3 MiddlePoint(Vector3 from, Vector3 to, float height)
	{
		Vector3 middle = (from + to) * 0.5f;
		middle.y = Mathf.Max(from.y, to.y) + height;
		return middle;
	}

	#endregion

	#region map

	static readonly int[] sNeighbours =
	{
		1, -1, MapController.m_MaxMapColumn, -MapController.m_MaxMapColumn,
		MapController.m_MaxMapColumn + 1, MapController.m_MaxMapColumn - 1,
		-MapController.m_MaxMapColumn + 1, -MapController.m_MaxMapColumn - 1,
	};

	protected static bool HasMap()
	{
		return MapController.m_MapGrid[0] != null;
	}

	/// <summary>
	/// Cells a character can step to from a cell.
	/// </summary>
	protected static List<int> GetMovableNeighbours(int mapId)
	{
		var list = new List<int>();
		bool jump, highcost;
		foreach (int d in sNeighbours)
		{
			if (MapController.IsMovable(mapId, mapId + d, out jump, out highcost) && !highcost)
			{
				list.Add(mapId + d);
			}
		}
		return list;
	}

	int NearestCell(ObjectManager target, Vector2Int[] offsets)
	{
		Vector2Int baseCoordinate = MapController.GetCoordinateByMapId(target.m_MapId);
		int nearest = target.m_MapId;
		float nearestDistance = float.MaxValue;
		foreach (var offset in offsets)
		{
			Vector2Int coordinate = baseCoordinate + offset;
			if (!MapController.Inside(coordinate))
			{
				continue;
			}
			int mapId = MapController.GetMapId(coordinate);
			float distance = ((Vector2)(GetPositionByMapId(mapId) - GetPosition())).sqrMagnitude;
			if (distance < nearestDistance)
			{
				nearest = mapId;
				nearestDistance = distance;
			}
		}
		return nearest;
	}

	/// <summary>
	/// Cheapest way over the cells from one to the other (the cells after from), with the steps
	/// over a fence marked as jumps in jumps; null when there is none.
	/// </summary>
	static List<int> FindPath(int from, int to, List<bool> jumps)
	{
		jumps.Clear();
		var path = new List<int>();
		if (from == to)
		{
			return path;
		}
		int count = MapController.m_MapGrid.Length;
		var cost = new float[count];
		var previous = new int[count];
		var jumped = new bool[count];
		for (int i = 0; i < count; i++)
		{
			cost[i] = float.MaxValue;
			previous[i] = -1;
		}
		var queue = new PriorityQueue<int, float>();
		cost[from] = 0f;
		queue.Enqueue(from, 0f);
		int current;
		float currentCost;
		while (queue.TryDequeue(out current, out currentCost))
		{
			if (current == to)
			{
				break;
			}
			if (currentCost > cost[current])
			{
				continue;
			}
			foreach (int d in sNeighbours)
			{
				int next = current + d;
				bool jump, highcost;
				if (!MapController.IsMovable(current, next, out jump, out highcost))
				{
					continue;
				}
				float step = (MapController.m_MapGrid[next].m_CharaWalkPoint - MapController.m_MapGrid[current].m_CharaWalkPoint).magnitude;
				if (highcost) step *= 4f;
				if (jump) step += 1f;
				if (cost[current] + step < cost[next])
				{
					cost[next] = cost[current] + step;
					previous[next] = current;
					jumped[next] = jump;
					queue.Enqueue(next, cost[next]);
				}
			}
		}
		if (previous[to] < 0)
		{
			return null;
		}
		for (int cell = to; cell != from; cell = previous[cell])
		{
			path.Add(cell);
			jumps.Add(jumped[cell]);
		}
		path.Reverse();
		jumps.Reverse();
		return path;
	}

	#endregion

	#region motion

	protected void PlayLoop(CharaAnime anime)
	{
		animeManager.PlayLoop(anime, true);
	}

	/// <summary>
	/// Plays a motion loop times (flip: the image follows the facing, as it always does).
	/// </summary>
	protected void PlayAnimeAsync(CharaAnime anime, int loop = 1, bool flip = true)
	{
		Run(AnimeRoutine(anime, loop, null));
	}

	protected void PlayAnimeAsync(CharaAnime anime, bool flip)
	{
		PlayAnimeAsync(anime, 1, flip);
	}

	/// <summary>
	/// Plays a motion once, with calls at the given times.
	/// </summary>
	protected void PlayAnimeAsync(CharaAnime anime, CharacterAnimeManager.CALLBACK_INFO[] callbacks, bool flip = true)
	{
		Run(AnimeRoutine(anime, 1, callbacks));
	}

	IEnumerator AnimeRoutine(CharaAnime anime, int loop, CharacterAnimeManager.CALLBACK_INFO[] callbacks)
	{
		for (int i = 0; i < Mathf.Max(loop, 1); i++)
		{
			animeManager.Play(anime, i == 0 ? callbacks : null, null);
			yield return WaitRoutine(animeManager.GetAnimeLength(anime));
		}
	}

	/// <summary>
	/// Plays a motion while moving to position over time seconds (time below 0: the motion's
	/// length).
	/// </summary>
	protected void PlayAnimeAndMoveAsync(CharaAnime anime, Vector3 position, float time)
	{
		Run(AnimeMoveRoutine(anime, false, null, position, null, time), true);
	}

	/// <summary>
	/// Same, to offset from a base read each frame.
	/// </summary>
	protected void PlayAnimeAndMoveAsync(CharaAnime anime, GetBasePositionDelegate getBase, Vector3 offset, float time)
	{
		Run(AnimeMoveRoutine(anime, false, getBase, offset, null, time), true);
	}

	protected void PlayAnimeAndMoveAsync(CharaAnime anime, GetBasePositionDelegate getBase, Vector3 offset, iTween.EaseType ease, float time)
	{
		Run(AnimeMoveRoutine(anime, false, getBase, offset, Tween.GetEasingFunctionVector3(ease), time), true);
	}

	protected void PlayLoopAnimeAndMoveAsync(CharaAnime anime, Vector3 position, float time)
	{
		Run(AnimeMoveRoutine(anime, true, null, position, null, time), true);
	}

	IEnumerator AnimeMoveRoutine(CharaAnime anime, bool loop, GetBasePositionDelegate getBase, Vector3 offset, Tween.EasingFunctionVector3 ease, float time)
	{
		if (loop)
		{
			animeManager.PlayLoop(anime, true);
		}
		else
		{
			animeManager.Play(anime, null);
		}
		if (time < 0f)
		{
			time = animeManager.GetAnimeLength(anime);
		}
		Vector3 from = GetPosition();
		float t = 0f;
		while (true)
		{
			Vector3 to = getBase != null ? getBase() + offset : offset;
			float rate = time > 0f ? Mathf.Clamp01(t / time) : 1f;
			SetPosition(ease != null ? ease(from, to, rate) : Vector3.Lerp(from, to, rate));
			if (rate >= 1f)
			{
				break;
			}
			yield return null;
			t += Time.deltaTime;
		}
	}

	/// <summary>
	/// Plays a motion once and waits its length.
	/// </summary>
	protected void PlayAnimeAndWaitTime(CharaAnime anime)
	{
		Run(AnimeRoutine(anime, 1, null));
	}

	/// <summary>
	/// Plays a sleeping (or lying) motion loop times.
	/// </summary>
	protected void PlaySleep(CharaAnime anime, int loop)
	{
		Run(AnimeRoutine(anime, loop, null));
	}

	/// <summary>
	/// Waters a field (motion at its side).
	/// </summary>
	protected IEnumerator Watering(FieldManager field)
	{
		SetLookDirectionLR(field.transform.localPosition);
		PlayAnimeAsync(CharaAnime.Watering, 2, false);
		yield return null;
	}

	#endregion

	#region wait

	protected void WaitForSecond(float seconds)
	{
		Run(WaitRoutine(seconds));
	}

	/// <summary>
	/// Waits seconds; the wait motion plays unless keepAnime.
	/// </summary>
	protected void WaitAsync(float seconds, bool keepAnime = false)
	{
		if (!keepAnime)
		{
			animeManager.PlayLoop(CharaAnime.Wait, true);
		}
		Run(WaitRoutine(seconds));
	}

	static IEnumerator WaitRoutine(float seconds)
	{
		float t = 0f;
		while (t < seconds)
		{
			yield return null;
			t += Time.deltaTime;
		}
	}

	#endregion
}
