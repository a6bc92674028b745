// Stand-in for the maker's dialog library (not its code): DialogManager shows a dialog as a panel on its own
// object, its title and body as texts and its buttons labelled with the labels set: ok for a submit dialog, yes
// and no for a select dialog. A tap answers the callback (ok, yes: true; no: false) and closes the panel. Dialog
// hands its static calls on to DialogManager with the normal labels.
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogManager : MonoBehaviour
{
	string[] labels = { "OK", "Cancel", "Close" };

	public static DialogManager Instance {
		get { return FindObjectOfType<DialogManager>() ?? new GameObject("DialogManager").AddComponent<DialogManager>(); }
	}

	public void SetLabel(string submitLabel, string cancelLabel, string closeLabel)
	{
		labels = new[] { submitLabel, cancelLabel, closeLabel };
	}

	public void ShowSubmitDialog(string title, string body, Action<bool> callback)
	{
		Show(title, body, callback, "ok");
	}

	public void ShowSubmitDialog(string title, Action<bool> callback)
	{
		ShowSubmitDialog(title, string.Empty, callback);
	}

	public void ShowSelectDialog(string title, string body, Action<bool> callback)
	{
		Show(title, body, callback, "yes", "no");
	}

	public void ShowSelectDialog(string title, Action<bool> callback)
	{
		ShowSelectDialog(title, string.Empty, callback);
	}

	void Show(string title, string body, Action<bool> callback, params string[] buttonNames)
	{
		GameObject panel = Child("dialog", gameObject);
		Child("dialog_title", panel).AddComponent<Text>().text = title;
		Child("dialog_body", panel).AddComponent<Text>().text = body;
		for (int i = 0; i < buttonNames.Length; i++) {
			bool answer = i == 0;
			GameObject button = Child(buttonNames[i], panel);
			button.AddComponent<Text>().text = labels[i];
			button.AddComponent<Button>().onClick = () => {
				Destroy(panel);
				callback(answer);
			};
		}
	}

	static GameObject Child(string name, GameObject parent)
	{
		var child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}
}

public static class Dialog
{
	public static void ShowSelectDialog(string title, Action<bool> callback)
	{
		WithNormalLabels().ShowSelectDialog(title, callback);
	}

	public static void ShowNormalDialog(string title, string text)
	{
		WithNormalLabels().ShowSubmitDialog(title, text, result => { });
	}

	public static void ShowTitleDialog(string title)
	{
		WithNormalLabels().ShowSubmitDialog(title, result => { });
	}

	static DialogManager WithNormalLabels()
	{
		DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1, Define.NORMAL_DIALOG_SELECT_TEXT_2, Define.NORMAL_DIALOG_SELECT_TEXT_3);
		return DialogManager.Instance;
	}
}
