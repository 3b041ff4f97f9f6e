using UnityEngine;

/// <summary>
/// A character on the island (a cat or a helper). It runs one CharacterStateBase at a time and
/// faces left or right, front or back.
/// </summary>
public class Character : MonoBehaviour
{
	public enum DIRECTION
	{
		Left = 0,
		Right = 1,
	}

	/// <summary>
	/// How a state's routine is switched.
	/// </summary>
	public enum ROUTINE_TRAITS
	{
		None = 0,
		/// <summary>
		/// A requested state change is applied after the running move has finished.
		/// </summary>
		DelayMovedState = 1,
	}

	/// <summary>
	/// Direction of the top of a jump arc.
	/// </summary>
	public static readonly Vector3 JumpVector = Vector3.up;

	[HideInInspector]
	public string m_NName;

	public CharacterAccessoryManager m_AccessoryManager;

	public float WalkSpeed;
	public float RunningSpeed;

	/// <summary>
	/// Randomises the walk and run speeds when set. Helpers turn it off.
	/// </summary>
	[HideInInspector]
	public bool RandomMoveSpped = true;

	/// <summary>
	/// No voice or sound effects when set.
	/// </summary>
	[HideInInspector]
	public bool Mute = false;

	[System.NonSerialized]
	public CharacterStateBase CurrentState;

	/// <summary>
	/// The decoration the character used last.
	/// </summary>
	[System.NonSerialized]
	public DecopartsManager LastUseDecoparts;

	/// <summary>
	/// Facing; setting it turns the image.
	/// </summary>
	public DIRECTION Direction
	{
		get { throw new System.NotImplementedException(); }
		set { throw new System.NotImplementedException(); }
	}

	/// <summary>
	/// The kind of the current state.
	/// </summary>
	public CharacterState State
	{
		get { throw new System.NotImplementedException(); }
	}

	/// <summary>
	/// Chances of the optional motions (master data).
	/// </summary>
	public CharaAnimeOptionParam.InnerClass Param
	{
		get { throw new System.NotImplementedException(); }
	}

	public static DIRECTION IfLRTurn(DIRECTION direction, bool turned)
	{
		throw new System.NotImplementedException();
	}

	public static bool IsLeft(DIRECTION direction)
	{
		throw new System.NotImplementedException();
	}

	public static DIRECTION Turn(DIRECTION direction)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Starts the character in a state (param goes to the state's Routine).
	/// </summary>
	public void SetStartState(CharacterState state, object param)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Starts the character in a state as resumed from saved data.
	/// </summary>
	public void Resume(CharacterState state, object param)
	{
		throw new System.NotImplementedException();
	}

	public void ChangeState(CharacterState state, object param = null, bool resumed = false)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Leaves the current work and goes back to walking.
	/// </summary>
	public void Restart()
	{
		throw new System.NotImplementedException();
	}

	public bool IsNextStateWorking()
	{
		throw new System.NotImplementedException();
	}

	public void EndFacilityWorking()
	{
		throw new System.NotImplementedException();
	}

	public void TapReaction()
	{
		throw new System.NotImplementedException();
	}

	public void PlayLoopAnime(CharaAnime anime)
	{
		throw new System.NotImplementedException();
	}

	public void SetFront()
	{
		throw new System.NotImplementedException();
	}

	public void SetBack()
	{
		throw new System.NotImplementedException();
	}

	public void SetLeft()
	{
		throw new System.NotImplementedException();
	}

	public void SetRight()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Faces left or right at random.
	/// </summary>
	public void SetLeftOrRight()
	{
		throw new System.NotImplementedException();
	}

	public void SetLeftOrRight(bool left)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Removes the character from the island.
	/// </summary>
	public void Destroy()
	{
		throw new System.NotImplementedException();
	}
}
