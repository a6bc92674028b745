// Stand-in for the maker's screenshot library (not its code): at the end of the frame it writes a blank
// placeholder picture, as no renderer is here, and hands back its path.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class ScreenShot : MonoBehaviour
{
	const string BLANK_PNG = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC";

	public static ScreenShot Instance {
		get { return FindObjectOfType<ScreenShot>() ?? new GameObject("ScreenShot").AddComponent<ScreenShot>(); }
	}

	public void Take(Action<string> callback)
	{
		StartCoroutine(TakeAtFrameEnd(callback));
	}

	IEnumerator TakeAtFrameEnd(Action<string> callback)
	{
		yield return null;
		string imagePath = Path.Combine(Path.GetTempPath(), "screenshot.png");
		File.WriteAllBytes(imagePath, Convert.FromBase64String(BLANK_PNG));
		Debug.Log("ScreenShot: " + imagePath);
		callback(imagePath);
	}
}
