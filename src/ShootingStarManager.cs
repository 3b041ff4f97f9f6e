using UnityEngine;

/// <summary>
/// Shooting stars on the title screen.
/// </summary>
public class ShootingStarManager : MonoBehaviour
{
	/// <summary>
	/// True while new stars are emitted.
	/// </summary>
	public bool emit;

	/// <summary>
	/// Taps every star on screen.
	/// </summary>
	public void AllStarTap()
	{
		throw new System.NotImplementedException();
	}
}
