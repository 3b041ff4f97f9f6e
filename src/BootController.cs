using System;
using UnityEngine;

/// <summary>
/// Boot scene controller: the loading display and the opening.
/// </summary>
public class BootController : MonoBehaviour
{
	public static BootController sInstance;

	/// <summary>
	/// Set while the start of the game is held back.
	/// </summary>
	public static bool startGameBlocked;

	/// <summary>
	/// Icon shown while a request is on the network.
	/// </summary>
	public GameObject NetWorkIcon;

	public GameObject m_opening;

	public void ProgressLoading2(float progress)
	{
		throw new NotImplementedException();
	}

	public void HideLoading2()
	{
		throw new NotImplementedException();
	}
}
