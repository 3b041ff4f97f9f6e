using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of a character's states. A state runs Routine as a coroutine: each helper below that
/// starts a move or a motion ("...Async", Goto..., Wait...) blocks the routine until it is done,
/// resumed by the routine's next yield. Interrupts registered by a state are checked every frame
/// and replace the routine when their condition holds.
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

	public CharacterStateBase(Character chara, CharacterAnimeManager anime, CharacterState state, CharacterStateType type)
	{
		character = chara;
		animeManager = anime;
		State = state;
		StateType = type;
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
	/// the state is restored from saved data.
	/// </summary>
	public virtual IEnumerator Routine(object param, bool resumed)
	{
		throw new NotImplementedException();
	}

	#region state

	protected void ChangeState(CharacterState state)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// When condition holds, the routine stops and routine runs in its place.
	/// </summary>
	protected void RegisterInterrupt(Func<bool> condition, Func<IEnumerator> routine)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Runs routine; the state's routine resumes when it is done, then onFinished is called.
	/// </summary>
	protected void RunAsyncAndBlockedResume(IEnumerator routine, Action onFinished = null)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Watches an object the character walks to: if the player moves it, the walk ends.
	/// </summary>
	protected void RegisterMoveTarget(ObjectManager target)
	{
		throw new NotImplementedException();
	}

	protected void UnregisterMoveTarget()
	{
		throw new NotImplementedException();
	}

	protected bool IsObjectMoved()
	{
		throw new NotImplementedException();
	}

	protected void ResetObjectMoved()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// True when the character cannot be moved by the player now.
	/// </summary>
	protected bool IsNotMovable()
	{
		throw new NotImplementedException();
	}

	protected bool IsNotMovableLight()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Glad motion, then back to walking.
	/// </summary>
	protected IEnumerator GladAndQuitRoutine()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Jumps to a free place and goes on there.
	/// </summary>
	protected IEnumerator JumpToSpaceRoutine()
	{
		throw new NotImplementedException();
	}

	#endregion

	#region position

	/// <summary>
	/// Sets the depth (z) of a position on the map from its height.
	/// </summary>
	public static Vector3 NormalizePosition(Vector3 position)
	{
		throw new NotImplementedException();
	}

	public static Vector3 NormalizePosition(float x, float y)
	{
		throw new NotImplementedException();
	}

	protected Vector3 GetPosition()
	{
		throw new NotImplementedException();
	}

	protected Vector3 GetPositionByMapId(int mapId)
	{
		throw new NotImplementedException();
	}

	protected void SetPosition(Vector3 position)
	{
		throw new NotImplementedException();
	}

	protected void SetNormalizePosition()
	{
		throw new NotImplementedException();
	}

	protected void SetNormalizePosition(Vector3 position)
	{
		throw new NotImplementedException();
	}

	protected void SetRotate(float angle)
	{
		throw new NotImplementedException();
	}

	protected void SetLookDirection(Vector3 target)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Faces left or right toward the target, keeping front or back.
	/// </summary>
	protected void SetLookDirectionLR(Vector3 target)
	{
		throw new NotImplementedException();
	}

	protected void SetLookDirectionLR(ObjectManager target)
	{
		throw new NotImplementedException();
	}

	protected void HideShadow()
	{
		throw new NotImplementedException();
	}

	protected void RestoreShadow()
	{
		throw new NotImplementedException();
	}

	#endregion

	#region move

	/// <summary>
	/// Runs along the map to a tile.
	/// </summary>
	protected void GotoRunning(int mapId, bool normalize = true)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Runs along the map to the nearest of the tiles at offsets from an object.
	/// </summary>
	protected void GotoRunning(ObjectManager target, Vector2Int[] offsets)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Runs along the map to the nearest of the points (relative to an object).
	/// </summary>
	protected void GotoRunning(ObjectManager target, Vector3[] points)
	{
		throw new NotImplementedException();
	}

	protected void GotoRunning(ObjectManager target, Vector3 point, bool normalize)
	{
		throw new NotImplementedException();
	}

	protected void GotoWalk(ObjectManager target, Vector2Int[] offsets)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Runs straight to a position.
	/// </summary>
	protected void GotoRunningLiner(Vector3 position, bool normalize, bool keepAnime = false)
	{
		throw new NotImplementedException();
	}

	protected void GotoRunningLiner(Vector3[] positions, bool normalize, bool keepAnime)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Runs straight to a position; keepDirection leaves the facing as it is.
	/// </summary>
	protected void GotoRunningLinerNoDirection(Vector3 position, bool normalize, bool keepAnime, bool keepDirection)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Runs straight to a position as given (depth not set from height), at speed times the run speed.
	/// </summary>
	protected void GotoRunningLinerNoNormalize(Vector3 position, bool keepAnime = false, float speed = 1f)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Walks straight to a position, then calls onArrived.
	/// </summary>
	protected void GotoWalkLiner(Vector3 position, Action onArrived = null)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Walks straight through via to position.
	/// </summary>
	protected void GotoWalkLiner(Vector3 via, Vector3 position)
	{
		throw new NotImplementedException();
	}

	protected void GotoWalkLiner(Vector3[] positions)
	{
		throw new NotImplementedException();
	}

	protected void GotoWalkLinerNoNormalize(Vector3 position, Action onArrived = null)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Jumps along an arc jumpHeight above the higher end.
	/// </summary>
	protected void PlayJumpMotionAsync(Vector3 position, float moveSpeed, float jumpHeight = DEFAULT_JUMP_HEIGHT)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Jumps to offset from a base read each frame (an object that moves).
	/// </summary>
	protected void PlayJumpMotionToDynamicObjectAsync(Func<Vector3> getBase, Vector3 offset, float moveSpeed, float jumpHeight)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Jumps to a position at once (debug).
	/// </summary>
	protected void Jump(Vector3 position)
	{
		throw new NotImplementedException();
	}

	#endregion

	#region motion

	protected void PlayLoop(CharaAnime anime)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Plays a motion loop times; flip false keeps the image from turning.
	/// </summary>
	protected void PlayAnimeAsync(CharaAnime anime, int loop = 1, bool flip = true)
	{
		throw new NotImplementedException();
	}

	protected void PlayAnimeAsync(CharaAnime anime, bool flip)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Plays a motion once, with calls at the given times.
	/// </summary>
	protected void PlayAnimeAsync(CharaAnime anime, CharacterAnimeManager.CALLBACK_INFO[] callbacks, bool flip = true)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Plays a motion while moving to position over time seconds (time below 0: the motion's
	/// length).
	/// </summary>
	protected void PlayAnimeAndMoveAsync(CharaAnime anime, Vector3 position, float time)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Same, to offset from a base read each frame.
	/// </summary>
	protected void PlayAnimeAndMoveAsync(CharaAnime anime, GetBasePositionDelegate getBase, Vector3 offset, float time)
	{
		throw new NotImplementedException();
	}

	protected void PlayAnimeAndMoveAsync(CharaAnime anime, GetBasePositionDelegate getBase, Vector3 offset, iTween.EaseType ease, float time)
	{
		throw new NotImplementedException();
	}

	protected void PlayLoopAnimeAndMoveAsync(CharaAnime anime, Vector3 position, float time)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Plays a motion once and waits its length.
	/// </summary>
	protected void PlayAnimeAndWaitTime(CharaAnime anime)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Sleeps with a motion, loop times.
	/// </summary>
	protected void PlaySleep(CharaAnime anime, int loop)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Waters a field (motion at its side).
	/// </summary>
	protected IEnumerator Watering(FieldManager field)
	{
		throw new NotImplementedException();
	}

	#endregion

	#region wait

	protected void WaitForSecond(float seconds)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Waits seconds.
	/// </summary>
	protected void WaitAsync(float seconds, bool keepAnime = false)
	{
		throw new NotImplementedException();
	}

	#endregion
}
