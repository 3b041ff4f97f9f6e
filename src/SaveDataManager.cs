using System;

/// <summary>
/// Writes and reads the player's save data in PlayerPrefs, and backs it up to the server.
/// </summary>
public class SaveDataManager
{
	/// <summary>
	/// False until a load has finished; while false nothing is saved over the data.
	/// </summary>
	public static bool LoadFinishFlag;

	public static bool GetLoadFinishFlag()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Writes the starting island, for a first start.
	/// </summary>
	public static void Default()
	{
		throw new NotImplementedException();
	}

	public static void Load()
	{
		throw new NotImplementedException();
	}

	public static SaveDataModel Save()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// The save data as JSON.
	/// </summary>
	public static string GetSaveData()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Marks the data as changed, so it is written again.
	/// </summary>
	public static void SetDirty()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Sends jsonData to the server as the backup; onFinished gets whether it was stored.
	/// isBackground: sent as the app leaves the foreground.
	/// </summary>
	public static void Backup(string jsonData, Action<bool> onFinished = null, bool isBackground = false)
	{
		throw new NotImplementedException();
	}
}
