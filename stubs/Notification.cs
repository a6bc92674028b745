// Stand-in for the local-notification plug-in (not its code): prints what it is asked to do; a phone would
// show the text after the seconds.
using UnityEngine;

public static class Notification
{
	public static void ResetAllLocalNotifications()
	{
		Debug.Log("Notification: reset all");
	}

	public static void RegisterLocalNotification(int id, double seconds, string text)
	{
		Debug.Log("Notification " + id + " in " + seconds + "s: " + text);
	}
}
