using UnityEngine;

/// <summary>
/// Finds taps on the objects that the given cameras see.
/// </summary>
public class SimpleTapUtility
{
	public void AddCamera(Camera camera)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Called every frame.
	/// </summary>
	public void CheckTouch()
	{
		throw new System.NotImplementedException();
	}
}
