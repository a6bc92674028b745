/*
 * Cycles through a list of light objects, keeping one active, with the chosen index saved in
 * PlayerPrefs and shown on a button label. The last entry counts as off, so the label shows a
 * 1-based number for the other entries and OFF for that one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LightChanger : MonoBehaviour {

	public Text lightButtonText;

    //真ん中に居ると、上のライトしか明るくならないので、
    //上２つ配置がおすすめ、またはナイトで見ると分かりやすい
    public List<GameObject> lightObjectList = new List<GameObject> ();

    string LIGHT_TYPE_SAVE_KEY  = "LIGHT_TYPE";

	void Start () {
        UpdateCurrentLightObject();
		UpdateLightButtonText ();
	}

	public void progressLightType(){

		int nextType = GetLightType () + 1;
		// The index wraps to 0 past the end; with 4 lights, index 3 steps to 0.
		if (nextType >= lightObjectList.Count) {
			nextType = 0;
		}

		SetLightType (nextType);
        UpdateCurrentLightObject();
		UpdateLightButtonText ();

		// Sends an analytics event with the same number-or-OFF label that the button shows.
		string typeStr = GetLightType () == lightObjectList.Count - 1 ? "OFF" : (GetLightType () + 1).ToString();
		GoogleAnalytics.Send ("/Button/light/"+typeStr);
	}

    void UpdateCurrentLightObject()
    {
        foreach (GameObject lightObj in lightObjectList)
        {
            lightObj.SetActive(false);
        }
        lightObjectList[GetLightType()].SetActive(true);
    }

	void UpdateLightButtonText() {
		bool isLangJa = Application.systemLanguage == SystemLanguage.Japanese;
		string light = isLangJa ? "ライト:" : "灯光:";
        string typeStr = GetLightType() == lightObjectList.Count - 1 ? "OFF" : (GetLightType() + 1).ToString();
        light += typeStr;
		lightButtonText.text = light;
	}

    int GetLightType() {
		return PlayerPrefs.GetInt (LIGHT_TYPE_SAVE_KEY, 0);
	}

	void SetLightType(int lightType) {
		PlayerPrefs.SetInt (LIGHT_TYPE_SAVE_KEY, lightType);
		// The choice is saved at once, so it persists even if no later save happens.
		PlayerPrefs.Save ();
	}

}
