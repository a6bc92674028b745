/*
 * Routes every named UI button to game actions. Most buttons only set AppManager's state, which
 * AppManager.Update then handles. Food, sound, BGM and data transfer call their managers directly.
 * Menu, reset and quit open panels or confirmation dialogs. Nothing runs unless AppManager is in
 * NORMAL.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using uTools;

public class ButtonManager : MonoBehaviour {

	public GameObject menuPanel;
	public List<uTweenAlpha> menuPanelUTList;
	public Text bgmConfigButtonText;
	public Text soundConfigButtonText;
	public GameObject nameInputPanelPrefab;
	public GameObject quitButton;
	public GameObject adLoadCanvasPrefab;

	private AdManager adManager;
	private Player player;
	private AppManager appManager;
    private bool isLangJa = true;

    /// <summary>
    /// appManager must be found here, because OnButtonInput uses it before anything else.
    /// </summary>
    void Start () {
        isLangJa = Application.systemLanguage == SystemLanguage.Japanese;
        appManager = FindObjectOfType<AppManager> (); 
		this.UpdateSoundConfigButtonText ();
		this.UpdateBgmConfigButtonText ();
		this.menuPanel.SetActive (false);
		adManager = FindObjectOfType<AdManager> ();

	}

	public void OnButtonInput(string buttonName){

		// 通常
		if(this.appManager.state != AppManager.STATE.NORMAL) {
			return;
		}

		// Each button except food is sent to analytics as "/Button/<name>".
		if (buttonName != "food") {
			GoogleAnalytics.Send("/Button/" + buttonName);
		}

		switch(buttonName){
		case "water":
			appManager.state = AppManager.STATE.WATER_CHANGE;
			break;
		case "picture":
			appManager.state = AppManager.STATE.PICTURE;
			break;
		case "pool":
			appManager.state = AppManager.STATE.POOL_LV_UP;
			break;
		case "pool_reset":
			appManager.state = AppManager.STATE.POOL_LV_RESET;
			break;
		case "food":
			FindObjectOfType<FoodManager>().PostFood();
			break;
		case "option":
			break;
		case "reset":
			{
				DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1, Define.NORMAL_DIALOG_SELECT_TEXT_2, Define.NORMAL_DIALOG_SELECT_TEXT_3);
				// Only Yes requests RESET; AppManager performs the reset on its next Update.
				DialogManager.Instance.ShowSelectDialog (isLangJa ? "現在の" + Define.DEFAULT_PLAYER_NAME + "とお別れして新しい" + Define.DEFAULT_PLAYER_NAME + "を育てます。本当によろしいですか？" : "Are you really sure you want to delete current " + Define.DEFAULT_PLAYER_NAME + " and keep new one?", result => {
					if(result)
					{
						appManager.state = AppManager.STATE.RESET;
					}
				});			
			}

			break;
		case "name":
			{
				CloseMenuPanel ();
				GameObject obj = (GameObject)Instantiate(nameInputPanelPrefab);
				// The panel is placed under the object named "Canvas", with worldPositionStays
				// false so it keeps its prefab layout.
				obj.transform.SetParent(GameObject.Find("Canvas").transform, false);
			}
			break;

		case "watch":
			appManager.SetWatchMode(true);

			break;
		case "watch_end":
			appManager.SetWatchMode(false);
			break;
		case "menu":
			menuPanel.SetActive(true);
			foreach(uTweenAlpha ut in this.menuPanelUTList){
				ut.Play(uTools.PlayDirection.Forward);
			}
			break;
		case "menu_close":
			this.CloseMenuPanel();
			// Closing the menu also shows an interstitial ad.
			adManager.ShowInst (1, 0f);
			break;
		case "data_transfer_add":
			FindObjectOfType<DataTransferManager> ().AddData ();
			break;
		case "data_transfer_get":
			CloseMenuPanel();
			FindObjectOfType<DataTransferManager> ().StartGetData ();
			break;
		case "other_apps":
			Application.OpenURL(Define.OTHER_APPS_URL);
			break;
		case "join_qq":
            GWCoreUtils.JoinQQGroup();
			break;
		case "policy":
			Application.OpenURL(Define.POLICY_URL);
			break;
		case "sound":
			FindObjectOfType<ConfigManager>().ToggleConfigFlag(ConfigManager.TYPE.SOUND);
			this.UpdateSoundConfigButtonText();
			break;
		case "bgm":
			// The index advances before playback, so the new track, or silence at OFF, starts at
			// once. The label is refreshed afterwards.
			FindObjectOfType<BgmManager>().ProgressCurrentBgmIndex();
			FindObjectOfType<BgmManager>().PlayCurrentBgm();
			this.UpdateBgmConfigButtonText();
			break;
		case "review":
			Application.OpenURL(Define.AN_STORE_URL);
			break;
		case "quit":
		{
			string dialogTitle = isLangJa ? "アプリケーションを終了しますか？" : "确定要退出游戏吗？";
			DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1, Define.NORMAL_DIALOG_SELECT_TEXT_2, Define.NORMAL_DIALOG_SELECT_TEXT_3);
			DialogManager.Instance.ShowSelectDialog (dialogTitle, result => {
				if(result)
				{
					appManager.QuitApp();
				}
			});
		}
			break;
		}
	}


	private void CloseMenuPanel () {
		foreach(uTweenAlpha ut in this.menuPanelUTList){
			ut.Play(uTools.PlayDirection.Reverse);
		}
		// The panel is deactivated only after the first tween's duration, once the fade-out
		// finishes. This requires menuPanelUTList to have at least one entry.
		InstantTimer.Instance.Wait(this.menuPanelUTList[0].duration, ()=>{
			menuPanel.SetActive(false);
		});
	}
	private void UpdateBgmConfigButtonText() {
		bgmConfigButtonText.text = "BGM:" + FindObjectOfType<BgmManager>().GetCurrentBgmNoText();
	}

	private void UpdateSoundConfigButtonText() {
		string text = isLangJa ? "サウンド " : "Sound ";
		text += FindObjectOfType<ConfigManager> ().GetConfigFlag (ConfigManager.TYPE.SOUND) ? "ON" : "OFF";
		soundConfigButtonText.text = text;
	}


}
