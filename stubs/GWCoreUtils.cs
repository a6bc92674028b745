// Stand-in for the maker's utility library (not its code): prints what it is asked to do.
using UnityEngine;

public static class GWCoreUtils
{
	public static void JoinQQGroup()
	{
		Debug.Log("GWCoreUtils: join the QQ group");
	}
}
