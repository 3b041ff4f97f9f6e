using UnityEngine;

/// <summary>
/// An ice pond with a ramp: a cat skates down it in one of several ways, or sits on the rock
/// (CharacterState_Decoparts_IcePond).
/// </summary>
public class IcePond : DecopartsManager
{
	/// <summary>
	/// Points relative to the decoration; offsets are mirrored for a cat on the right side.
	/// </summary>
	public class RoutineParam
	{
		public Vector3 entryPoint;
		public Vector3 exitPoint;
		public bool isSkateMode;
		public Vector3 skateFromPoint;
		public Vector3 skateToPoint;
		public Vector3 tumbleModeOffset;
		public Vector3 slipModeOffset;
		public Vector3 sitFromPoint;
		public Vector3 sitToPoint;
		public float minActionTime;
		public float maxActionTime;
		/// <summary>
		/// The slot the cat holds (ramp or rock).
		/// </summary>
		public bool useFlag;
	}

	/// <summary>
	/// Frees the slot a cat held.
	/// </summary>
	public void Finish(bool useFlag)
	{
		throw new System.NotImplementedException();
	}
}
