// Stand-in for the phone's device id and push registration: the id comes from a setting or a generated id kept in PlayerPrefs; nothing registers.
using System;
using UnityEngine;

public class NetworkNative
{
	/// <summary>
	/// Setting that gives the device id; without it an id is generated once and kept in PREFS_KEY.
	/// </summary>
	public const string DEVICE_ID_VARIABLE = "GAME_DEVICE_ID";
	public const string PREFS_KEY = "NetworkNative.DeviceId";

	public static string getUniqueDeviceId()
	{
		string id = Environment.GetEnvironmentVariable(DEVICE_ID_VARIABLE);
		if (!string.IsNullOrEmpty(id))
		{
			return id;
		}
		id = PlayerPrefs.GetString(PREFS_KEY, string.Empty);
		if (string.IsNullOrEmpty(id))
		{
			id = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString(PREFS_KEY, id);
			PlayerPrefs.Save();
		}
		return id;
	}

	public static void createRegistrationId()
	{
		Debug.Log("[NetworkNative] createRegistrationId: no push service here");
	}
}
