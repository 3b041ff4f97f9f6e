// Stand-in for the phone's local notification plug-in: nothing is scheduled, so cancelling only logs.
using UnityEngine;

public class LocalNotificationPlugin
{
	public static void CancelAll()
	{
		Debug.Log("[LocalNotification] CancelAll");
	}
}
