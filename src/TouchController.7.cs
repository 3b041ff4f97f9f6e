using System.Collections.Generic;
using UnityEngine;

public partial class TouchController : MonoBehaviour
{
	// Lookup tables of the string switches in ButtonCheck (ktc) and UnImportantBoxColliderCheck
	// (ktd); each is built on its first use.
	private static Dictionary<string, int> ktc;
	private static Dictionary<string, int> ktd;

	/// <summary>
	/// Handles touches on the objects of the player's own island: picking, moving and placing them.
	/// Update calls it each frame while no UI element has the touch.
	/// </summary>
	public void CheckMoveGameObj()
	{
		throw new System.NotImplementedException();
	}
}
