// Stand-in for the uTools tween library (not its code): no renderer is here, so a tween prints the way it plays.
using UnityEngine;

namespace uTools
{
	public enum PlayDirection
	{
		Forward,
		Reverse,
	}

	public class uTweenAlpha : MonoBehaviour
	{
		public float duration = 1f;

		public void Play(PlayDirection direction)
		{
			Debug.Log("uTweenAlpha " + name + ": " + direction + " in " + duration + "s");
		}
	}
}
