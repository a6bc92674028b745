// Stand-in for the CameraFade script (not its code): no renderer is here, so it prints the fade it is asked for.
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	public void StartFade(Color color, float seconds)
	{
		Debug.Log("CameraFade: to " + color + " in " + seconds + "s");
	}
}
