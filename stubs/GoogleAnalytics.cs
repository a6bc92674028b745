// Stand-in for the analytics service (not its code): prints what would be sent.
using UnityEngine;

public static class GoogleAnalytics
{
	public static void Send(string page)
	{
		Debug.Log("Analytics: " + page);
	}
}
