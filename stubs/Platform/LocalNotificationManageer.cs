// Stand-in for the phone's local notifications: the schedule is logged, nothing is notified.
using UnityEngine;

public class LocalNotificationManageer : MonoBehaviour
{
	public void AllLocalNotificationSend()
	{
		Debug.Log("[LocalNotification] AllLocalNotificationSend (not scheduled)");
	}
}
