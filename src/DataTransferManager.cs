/*
 * Moves save data between devices through an HTTP service. AddData uploads the player name,
 * first-save date and a local user id, then shows the title and text the server returns. GetData
 * sends a code, stores the returned name and first-save date, and reloads the scene. Both use
 * GetJson, which reports failure as an empty string.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;

public class DataTransferManager : MonoBehaviour {

	public GameObject codeInputPanelPrefab;

	private const string USER_ID_SAVE_KEY = "USER_ID_SAVE_KEY";

	public void AddData(){
        bool isLangJa = Application.systemLanguage == SystemLanguage.Japanese;
		string title = isLangJa ? "これは、機種変更等の前に一時的にデータを保存しておき、後から別の端末で復元するための機能です。\nデータを保存し、機種変更コードを発行しますか？" : "Do you want to save your current data and get save-code?";
		Dialog.ShowSelectDialog (title, result => {
			if(result){
				string url = Define.DATA_TRANSFER_ADD_URL;
				// The name is URL-escaped; the date text and user id are appended as they are.
				url = url + "&name=" + WWW.EscapeURL(FindObjectOfType<Player>().GetPlayerName());
                url = url + "&date_text=" + FindObjectOfType<TimeManager>().getFirstSaveDateString();
				url = url + "&user_id=" + this.GetUserId();

				Debug.Log(url);

				StartCoroutine(this.GetJson(url, resultText=>{
					// An empty result covers both network errors and non-JSON replies.
					if(resultText != string.Empty){
						DataTransferAddResult jsonData = JsonMapper.ToObject<DataTransferAddResult>(resultText);
						Dialog.ShowNormalDialog(jsonData.title,jsonData.text);
					}else{
						Dialog.ShowTitleDialog(isLangJa ? "エラーが発生しました" : "An error has occured.");
					}
				}));
			}
		});
	}

	public void StartGetData(){
		GameObject obj = (GameObject)Instantiate(codeInputPanelPrefab);
		obj.transform.SetParent(GameObject.Find("Canvas").transform, false);
	}

	public void GetData(string code){
        bool isLangJa = Application.systemLanguage == SystemLanguage.Japanese;

        string url = Define.DATA_TRANSFER_GET_URL;
		// The code is appended exactly as entered.
		url = url + "&code=" + code;

		StartCoroutine (this.GetJson (url, resultText => {
			if(resultText != string.Empty){
				DataTransferGetResult jsonData = JsonMapper.ToObject<DataTransferGetResult>(resultText);
				string title = jsonData.name + "\n" + jsonData.date_text;

                // Name and first-save date are stored before the dialog. The scene reload after
                // submit restarts every manager with them.
                FindObjectOfType<Player>().SetPlayerName(jsonData.name);
                FindObjectOfType<TimeManager>().forceSetFirstSaveDate(jsonData.date_text);

                // ダイアログ
                DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1, Define.NORMAL_DIALOG_SELECT_TEXT_2, Define.NORMAL_DIALOG_SELECT_TEXT_3);
				DialogManager.Instance.ShowSubmitDialog (isLangJa ? "機種変更コードの入力に成功しました。データを復元します。" : "Your data was successfully restored.", dialogResult=>{
                    Application.LoadLevel(Application.loadedLevelName);
                });
			}else{
				Dialog.ShowTitleDialog(isLangJa ? "機種変更コードの入力に失敗しました。機種変更コードを再入力してください。" : "An error has occured.");
			}
		}));
	}

	private IEnumerator GetJson (string url, Action<string> callback) {
		WWW www = new WWW(url);
		yield return www;
		// Calls back with the text only when there is no error and the body looks like JSON;
		// otherwise it calls back with an empty string.
		if(www.error == null && IsJson(www.text)) {
			callback(www.text);
		} else {
			Debug.Log(www.error);
			callback(string.Empty);
		}
	}

	private bool IsJson(string input) {
		input = input.Trim();
		// Checks only that the trimmed text is wrapped in matching braces or brackets; it does not
		// parse it.
		return ((input.StartsWith("{") && input.EndsWith("}")) || (input.StartsWith("[") && input.EndsWith("]")));
	}

	private string GetUserId() {

		string userId = PlayerPrefs.GetString(USER_ID_SAVE_KEY, string.Empty);
		if (userId == string.Empty) {
			// The "N" format is 32 hex digits without hyphens, so the id is its first 5. The id is
			// created once and reused on later calls.
			userId = Guid.NewGuid().ToString("N").Substring(0, 5);
			PlayerPrefs.SetString(USER_ID_SAVE_KEY, userId);
		}

		return userId;
	}

}

/// <summary>
/// LitJson fills these public fields by name from the server reply.
/// </summary>
[Serializable]
public class DataTransferAddResult {
	public string title;
	public string text;
	public string code;
}

[Serializable]
public class DataTransferGetResult {
	public string date_text;
	public string name;
}
