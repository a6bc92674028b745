/*
 * Edits the player's name in an input field filled from Player, removing any typed line breaks. On
 * ok it writes the text back to Player and destroys the panel; cancel only destroys the panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NameInputPanel : MonoBehaviour {

    public InputField inputField;

    void Start() {
        inputField.text = FindObjectOfType<Player>().GetPlayerName();
    }

    public void OnTextChange() {
        //改行入力検出
        if (inputField.text.Contains("\r") || inputField.text.Contains("\n")) {
            // Removing both CR and LF covers either newline style, and the coroutine then drops
            // focus, so pressing Return ends the entry.
            inputField.text = inputField.text.Replace("\r", string.Empty).Replace("\n", string.Empty);
            StartCoroutine(DeselectInputField());
        }
    }

    //IPhoneX等で、inputを選択しないとInputFieldのフォーカスが次のフレームでOnに戻るので、
    //次のフレームで1フレーム無効にする。
    IEnumerator DeselectInputField() {
        yield return null;
        inputField.gameObject.SetActive(false);
        yield return null;
        inputField.gameObject.SetActive(true);
    }

    public void OnButtonClick(string buttonName) {
        // Any button name other than ok or cancel does nothing.
        switch (buttonName) {
            case "ok":
                FindObjectOfType<Player>().SetPlayerName(inputField.text);
                Destroy(gameObject);
                break;
            case "cancel":
                Destroy(gameObject);
                break;
        }
    }
}
