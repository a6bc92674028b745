/*
 * Handles the transfer-code panel. A typed or pasted line break is stripped and ends editing. OK
 * sends the code to DataTransferManager and closes the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class DataTransferCodeInputPanel : MonoBehaviour {

    public InputField inputField;

    public void OnTextChange(){
        if (inputField.text.Contains("\r") || inputField.text.Contains("\n"))
        {
            inputField.text = inputField.text.Replace("\r", string.Empty).Replace("\n", string.Empty);
            StartCoroutine(DeselectInputField());
        }
    }

    /// <summary>
    /// The field is deactivated and then reactivated on the following frames so it loses focus.
    /// </summary>
    private IEnumerator DeselectInputField()
    {
        yield return null;
        inputField.gameObject.SetActive(false);
        yield return null;
        inputField.gameObject.SetActive(true);
    }

	public void OnButtonClick(string buttonName){
		switch(buttonName){
		case "ok":
			FindObjectOfType<DataTransferManager> ().GetData (this.inputField.text);
			// The panel is destroyed right away; the request's result is shown by
			// DataTransferManager's own dialogs.
			Destroy (this.gameObject);
			break;
		case "cancel":
			Destroy (this.gameObject);
			break;
		}
	}

}
