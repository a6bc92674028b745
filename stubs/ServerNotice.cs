// Stand-in for the maker's server-notice library (not its code): asks the notice address through WWW; a
// non-empty answer is a notice, shown in a dialog, and the callback gets true; an empty answer or a failure gives
// false.
using System;
using System.Collections;
using UnityEngine;

public class ServerNotice : MonoBehaviour
{
	public static ServerNotice Instance {
		get { return FindObjectOfType<ServerNotice>() ?? new GameObject("ServerNotice").AddComponent<ServerNotice>(); }
	}

	public void CheckServerNotice(Action<bool> callback)
	{
		StartCoroutine(Check(callback));
	}

	IEnumerator Check(Action<bool> callback)
	{
		var www = new WWW(Define.SERVER_NOTICE_URL);
		yield return www;
		bool isNotice = www.error == null && www.text.Trim() != string.Empty;
		if (isNotice) {
			DialogManager.Instance.SetLabel(Define.NOTICE_DIALOG_SELECT_TEXT_1, Define.NOTICE_DIALOG_SELECT_TEXT_2, Define.NORMAL_DIALOG_SELECT_TEXT_3);
			DialogManager.Instance.ShowSubmitDialog(Define.APP_TITLE, www.text, result => { });
		}
		callback(isNotice);
	}
}
