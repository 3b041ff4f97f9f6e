using System;
using UnityEngine;

/// <summary>
/// Keeps which game functions (FunctionType) the player has unlocked.
/// </summary>
public class FunctionController : EL_Singleton<FunctionController>
{
	public static FunctionController I
	{
		get { return GetInstance(); }
	}

	public bool IsFunctionUnlocked(FunctionType type)
	{
		throw new NotImplementedException();
	}

	public void AddUnlockedFunction(FunctionType type)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Whether the unlock of the function is recorded in the player's prefs.
	/// </summary>
	public bool HasPrefsAccessorFunction(FunctionType type)
	{
		throw new NotImplementedException();
	}

	public void OnSaveDataLoaded()
	{
		throw new NotImplementedException();
	}

	public void OnFriendSaveDataLoaded()
	{
		throw new NotImplementedException();
	}
}
