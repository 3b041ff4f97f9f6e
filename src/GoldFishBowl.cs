using UnityEngine;

/// <summary>
/// A goldfish bowl: a cat crouches by it or dozes (CharacterState_Decoparts_GoldFishBowl).
/// </summary>
public class GoldFishBowl : DecopartsManager
{
	/// <summary>
	/// Points relative to the decoration; sleepPro is the percent chance of dozing;
	/// useMask holds a bit per place the cat takes.
	/// </summary>
	public class RoutineParam
	{
		public Vector3 entryPoint;
		public Vector3 sitPoint;
		public int sleepPro;
		public float minActionTime;
		public float maxActionTime;
		public int useMask;
	}

	/// <summary>
	/// The cat has left; clears the bits of the places it held (as WhiteBench does).
	/// </summary>
	public void Finish(int useMask)
	{
		throw new System.NotImplementedException();
	}
}
