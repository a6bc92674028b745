// Stand-in for the maker's timer (not its code): calls an action once, when its seconds have passed on the frame
// loop.
using System;
using System.Collections;
using UnityEngine;

public class InstantTimer : MonoBehaviour
{
	public static InstantTimer Instance {
		get { return FindObjectOfType<InstantTimer>() ?? new GameObject("InstantTimer").AddComponent<InstantTimer>(); }
	}

	public void Wait(float seconds, Action action)
	{
		StartCoroutine(WaitAndCall(seconds, action));
	}

	IEnumerator WaitAndCall(float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}
}
