/*
 * Routes the first launch to the push scene and every later launch to default, using a PlayerPrefs
 * flag that is set and saved before the first scene switch.
 */
using UnityEngine;

public class FirstSceneManager : MonoBehaviour {

	const string INIT_BOOT_SAVE_KEY = "INIT_BOOT_SAVE_KEY";

	void Start() {
		if (PlayerPrefs.GetInt (INIT_BOOT_SAVE_KEY, 0) == 0) {
			//初回起動時はpushに遷移する
			PlayerPrefs.SetInt (INIT_BOOT_SAVE_KEY, 1);
			PlayerPrefs.Save ();
			GoogleAnalytics.Send ("Init");
			Application.LoadLevel ("push");
		} else {
			//1回目以降はdefaultに遷移する
			Application.LoadLevel ("default");
		}
	}

}
