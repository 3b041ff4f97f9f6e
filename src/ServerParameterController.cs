using UnityEngine;

/// <summary>
/// Fetches the server parameters and hands them to the event and tuning classes.
/// </summary>
public class ServerParameterController : MonoBehaviour
{
	public static ServerParameterController I;

	/// <summary>
	/// Applies the fetched parameters.
	/// </summary>
	public void SetParameters()
	{
		throw new System.NotImplementedException();
	}
}
