/*
 * Scales the player object by wall-clock time since TimeManager's first save date, divided by a
 * pool level kept in PlayerPrefs, and shows the result in the size text, the day counter and the
 * pool buttons. Size is never stored: it is 0.2 plus 0.014 per elapsed day, divided by pool level
 * + 1. Update recomputes it every half second unless AppManager is waiting, and each recomputation
 * also refreshes TimeManager's last-save date, which the growth-since-last-boot dialog measures
 * against. Pool level changes run as fade coroutines that set AppManager back to NORMAL when they
 * finish.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GrowManager : MonoBehaviour
{

    public GameObject player;
    public Text dayText;
    public Text sizeText;
    public Button poolChangeButton;
    public Button poolResetButton;
    float DEFAULT_SIZE = 0.2f;
    float UPDATE_INTERVAL_SEC = 0.5f;
    string poolLvSaveStringKey = "poolLv";
    float updateIntervalCount;

    AppManager appManager;
    TimeManager timeManager;
    bool isLangJa;

    /// <summary>
    /// References are found in Awake so they exist before any Start runs; Start then reads isLangJa
    /// from the AppManager found here.
    /// </summary>
    void Awake(){
      	timeManager = FindObjectOfType<TimeManager>();
        appManager = FindObjectOfType<AppManager>();
    }

    void Start()
    {
        isLangJa = appManager.isLangJa;
    }

    void Update()
    {
        updateIntervalCount += Time.deltaTime;
        if (updateIntervalCount > UPDATE_INTERVAL_SEC)
        {
            if (appManager.state == AppManager.STATE.CANT_UPDATE_WAITING)
            {
                return;
            }
            updateIntervalCount = 0;
            _updatePlayerSize();
        }
    }

    /// <summary>
    /// 前回からの大きさの差分を元に更新通知を行い、プレイヤーの大きさを更新する。
    /// </summary>
    public void updatePlayerSizeAndDispDialog()
    {
        // The diff must be read before the last-save date is refreshed below, because
        // updateLastSaveDateString and _updatePlayerSize would reset the elapsed time to almost
        // zero.
        double sizeDiff = _getPlayerSizeDiffFromLastBoot();
        string diffSizeText = _getSizeText(sizeDiff);
        string playerName = FindObjectOfType<Player>().GetPlayerName();
        string title = isLangJa ? playerName + "が成長しました！" : "成长啦!" ;
        string body = isLangJa ? "見ていなかった間に\n" + diffSizeText + "\n大きくなりました！" : playerName + " 长大了 " + diffSizeText + "!" ;

        //通知
        DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1, Define.NORMAL_DIALOG_SELECT_TEXT_2, Define.NORMAL_DIALOG_SELECT_TEXT_3);
        // The callback is empty, so the button the user picks has no effect.
        DialogManager.Instance.ShowSubmitDialog(title, body, (bool result) => { });
        Debug.Log(body);

        //保存情報を更新
        timeManager.updateLastSaveDateString();
        _updatePlayerSize();
    }

    /// <summary>
    /// プレイヤーの大きさのみ更新する
    /// </summary>
    public void updatePlayerSizeOnly()
    {
        _updatePlayerSize();
    }

    /// <summary>
    /// プレイヤーの大きさを更新する
    /// </summary>
    void _updatePlayerSize()
    {
        double size = _getCurrentPlayerSize();
        float playerScale = _getPlayerScale(size);

        //プレイヤーの大きさを更新
        float playerSize = playerScale;
        if (player.GetComponent<Player>().isFlip)
        {
            playerSize = playerSize * -1;
        }
        // A flip is a negative x scale, so the mirroring survives each resize while y and z stay
        // positive.
        player.transform.localScale = new Vector3(playerSize, playerScale, playerScale);

        //大きさテキストを更新
        this.sizeText.text = _getSizeText(size);

        //プールボタン表示更新
		bool isFullGrown = playerScale > 5.3f;
        // At pool level 0 the scale passes 5.3 after (5.3 - 0.2) / 0.014 ≈ 364.3 days. A
        // full-grown player shows only the change button; otherwise the reset button shows once
        // any pool level exists.
        if (isFullGrown)
        {
            poolChangeButton.gameObject.SetActive(true);
            poolResetButton.gameObject.SetActive(false);
        }
        else if (_getPoolLv() > 0)
        {
            poolChangeButton.gameObject.SetActive(false);
            poolResetButton.gameObject.SetActive(true);
        }
        else
        {
            poolChangeButton.gameObject.SetActive(false);
            poolResetButton.gameObject.SetActive(false);
        }

        //最終起動日時を更新
        timeManager.updateLastSaveDateString();

    }

    /// <summary>
    /// 日時を更新する
    /// </summary>
    public void updateDayText()
    {
        //飼育開始日数取得 ＋ テキスト更新
        dayText.text = isLangJa ? _getDay() + "日目" : "Day " + _getDay();
    }

    /// <summary>
    /// 何日たったかを返す
    /// </summary>
    /// <returns>日数</returns>
    int _getDay()
    {
        double elapsedSec = timeManager.getPassedSecFromFirstSaveDate();
        // Day 1 covers the first 86400 s; for example, 90000 s elapsed gives 1 + 1 = day 2.
        int daynum = (int)(elapsedSec / (60 * 60 * 24)) + 1;
        return daynum;
    }

    public int getDay()
    {
        return _getDay();
    }

    double _getCurrentPlayerSize()
    {
        //初回起動から何秒経過しているかを取得する
        double elapsedSec = timeManager.getPassedSecFromFirstSaveDate();

        //現在のクラゲの大きさ（m）を算出
        double playerSize = _getSizeFromSec(elapsedSec) + DEFAULT_SIZE;
        return playerSize;
    }

    float _getPlayerScale(double size)
    {
        // Each pool level widens the divider; at level 2, size 1.7 gives a scale of about 0.567.
        return (float)(size / (_getPoolLv() + 1));
    }

    public float GetPlayerScale()
    {
        return _getPlayerScale(_getCurrentPlayerSize());
    }

    double _getPlayerSizeDiffFromLastBoot()
    {
        //前回起動から何秒経過しているかを取得する
        double elapsedSec = timeManager.getPassedSecFromLastSaveDate();
        Debug.Log("前回から" + elapsedSec + "秒経過");

        //この秒数から成長した大きさを取得し、Mを返す。
        double sizeDiff = _getSizeFromSec(elapsedSec);
        return sizeDiff;
    }

    /// <summary>
    /// 秒数から大きさを返す
    /// </summary>
    double _getSizeFromSec(double sec)
    {
        // Growth is linear at 0.014 per 86400 s, so 12 hours gives 0.007.
        double sizeDiff = (sec / (60 * 60 * 24)) * 0.014;
        return sizeDiff;
    }

    /// <summary>
    /// テキスト形式の現在の大きさを返す
    /// </summary>
    /// <returns>The current size text.</returns>
    public string getCurrentSizeText()
    {
        double size = _getCurrentPlayerSize();
        return _getSizeText(size);
    }

    /// <summary>
    /// テキスト形式の大きさを返す
    /// </summary>
    string _getSizeText(double size)
    {
        // The size is multiplied by 100 before mm is appended, so 0.2 reads as 20.000000mm; N6
        // also adds group separators according to the current culture.
        return (size * 100).ToString("N6") + "mm";
    }

    //プール飼育レベルを取得
    int _getPoolLv() {
        return PlayerPrefs.GetInt(poolLvSaveStringKey, 0);
    }

    //プールレベルをリセットする
    void _resetPoolLv ()
    {
        PlayerPrefs.SetInt(poolLvSaveStringKey, 0);
    }

    //プール飼育レベルUP
    public void incrementPoolLv()
    {
        // The coroutine is started by name, so the string must match the method name exactly.
        StartCoroutine("_execIncrementPoolLv");
    }
    IEnumerator _execIncrementPoolLv()
    {
        CameraFade cameraFade = FindObjectOfType<CameraFade>();
        cameraFade.StartFade(Color.black, 0.5f);
        yield return new WaitForSeconds(0.5f);
        // The level changes once the black fade has run 0.5 s, and the next size recompute applies
        // the new divider.
        PlayerPrefs.SetInt(poolLvSaveStringKey, _getPoolLv() + 1);

        Color fadeColor = new Color(0.9f, 1f, 1f, 1f);       //水色
        cameraFade.StartFade(fadeColor, 0.5f);
        // It waits 0.4 s, slightly less than the 0.5 s tint fade, before starting the 2 s fade to
        // clear.
        yield return new WaitForSeconds(0.4f);
        cameraFade.StartFade(Color.clear, 2f);
        yield return new WaitForSeconds(2f);
        // AppManager returns to NORMAL only after the full sequence, about 0.5 + 0.4 + 2 = 2.9 s
        // after the call.
        appManager.state = AppManager.STATE.NORMAL;
        yield break;
    }

    //プールリセット
    public void resetPoolLv()
    {
        StartCoroutine("_execResetPoolLv");
    }
    IEnumerator _execResetPoolLv()
    {
        CameraFade cameraFade = FindObjectOfType<CameraFade>();
        cameraFade.StartFade(Color.black, 0.5f);
        yield return new WaitForSeconds(0.5f);
        // Setting the level to 0 brings the size divider back to 1.
        _resetPoolLv();

        Color fadeColor = new Color(0.9f, 1f, 1f, 1f);       //水色
        cameraFade.StartFade(fadeColor, 0.5f);
        yield return new WaitForSeconds(0.4f);
        cameraFade.StartFade(Color.clear, 2f);
        yield return new WaitForSeconds(2);
        appManager.state = AppManager.STATE.NORMAL;
        yield break;
    }

    public void reset()
    {
        // Delegates the date reset to TimeManager and clears the pool level; the displayed size is
        // recomputed on the next update.
        timeManager.reset();
        _resetPoolLv();
    }

}
