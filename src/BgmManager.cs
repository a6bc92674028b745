/*
 * Chooses the background track from a saved index into bgmNameList. An index equal to the list's
 * Count means no track, and it shows as "OFF".
 */
using System.Collections.Generic;
using UnityEngine;

public class BgmManager : MonoBehaviour {

	public List<string> bgmNameList = new List<string>();

	private const string CURRENT_BGM_INDEX_SAVE_KEY = "CURRENT_BGM_INDEX_SAVE_KEY";

	public void PlayCurrentBgm() {
		int currentIndex = this.GetCurrentBgmIndex();
		if (bgmNameList.Count > currentIndex) {
			AudioManager.Instance.PlayBgm(bgmNameList[currentIndex]);
		} else {
			AudioManager.Instance.StopBgmImmediately();
		}
	}

	private int GetCurrentBgmIndex() {
		return PlayerPrefs.GetInt (CURRENT_BGM_INDEX_SAVE_KEY, 0);
	}

	public string GetCurrentBgmNoText() {
		int currentIndex = this.GetCurrentBgmIndex();
		if (bgmNameList.Count > currentIndex) {
			return (currentIndex+1).ToString();
		} else {
			return "OFF";
		}
	}

	/// <summary>
	/// Cycles through each track and then OFF. For example, with 3 names the index goes 0, 1, 2, 3
	/// (OFF), 0. The value is set but not flushed with PlayerPrefs.Save.
	/// </summary>
	public void ProgressCurrentBgmIndex() {
		int nextIndex = this.GetCurrentBgmIndex();
		nextIndex++;
		if (nextIndex > bgmNameList.Count) {
			nextIndex = 0;
		}
		PlayerPrefs.SetInt (CURRENT_BGM_INDEX_SAVE_KEY, nextIndex);
	}

}
