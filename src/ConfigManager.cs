/*
 * Keeps on/off settings in PlayerPrefs and applies them to AudioManager. Start re-applies every
 * stored flag, including after scene reloads.
 */
using System;
using UnityEngine;

public class ConfigManager : MonoBehaviour {

	private const string CONFIG_SAVE_KEY = "CONFIG_SAVE_KEY";

	public enum TYPE
	{
		SOUND,
	}

	void Start () {
		// すべてのConfigを更新
		// フラグ：通常、
		// ゲームオーバーなどで再起動した時もここを通る。
		foreach (TYPE type in Enum.GetValues(typeof(TYPE))) {
			this.OnConfigFlagChange(type);
		}
	}

	public bool GetConfigFlag(TYPE type) {
		// Stored as 1 or 0 under the prefix plus the type name, e.g. "CONFIG_SAVE_KEYSOUND". A
		// missing key reads as false.
		return PlayerPrefs.GetInt (this.GetConfigSaveKey (type), 0) == 1;
	}
	public void ToggleConfigFlag(TYPE type) {
		int newValue = this.GetConfigFlag(type) ? 0 : 1;
		PlayerPrefs.SetInt (this.GetConfigSaveKey (type), newValue);
		PlayerPrefs.Save();

		// 切り替わった時の処理
		this.OnConfigFlagChange(type);
	}

	private string GetConfigSaveKey(TYPE type) {
		return CONFIG_SAVE_KEY + type.ToString();
	}

	private void OnConfigFlagChange(TYPE type) {
		switch (type) {
		// サウンドミュート
		case TYPE.SOUND:
			// A true SOUND flag turns on MuteMode and stops the BGM immediately; false only clears
			// MuteMode.
			if (this.GetConfigFlag (type)) {
				AudioManager.Instance.MuteMode = true;
				AudioManager.Instance.StopBgmImmediately();
			} else {
				AudioManager.Instance.MuteMode = false;
			}
			break;
		default:
			break;
		}
	}

}
