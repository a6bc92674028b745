/*
 * Derives water quality from 0 to 100 as the last saved value minus the time since that save,
 * losing 100 points over a week. It tints waterDirt more opaque as quality falls. Update recolours
 * about once a second except in the CANT_UPDATE_WAITING, DIE and RESET states. changeWater and
 * reset store 100 with the current time. It also gives the seconds until quality reaches 50 or 5.
 */
using UnityEngine;

public class WaterManager : MonoBehaviour
{

    // 水の汚れ（水質が下がるほど濃くなる）
    public SpriteRenderer waterDirt;
    string lastWaterQualityUpdateDateSaveKey = "lastWaterQualityUpdateDate";
    string waterQualitySaveKey = "waterQuality";
    float UPDATE_INTERVAL_SEC = 1;
    float updateIntervalCount;

    AppManager appManager;
    TimeManager timeManager;

    void Start()
    {
        appManager = FindObjectOfType<AppManager>();
        timeManager = FindObjectOfType<TimeManager>();
    }

    void Update()
    {
        updateIntervalCount += Time.deltaTime;
        // The count is not cleared in the skipped states, so the first frame after them recolours
        // at once.
        if (updateIntervalCount > UPDATE_INTERVAL_SEC)
        {
            if (appManager.state == AppManager.STATE.CANT_UPDATE_WAITING ||
                 appManager.state == AppManager.STATE.DIE ||
                     appManager.state == AppManager.STATE.RESET)
            {
                return;
            }
            updateIntervalCount = 0;
            updateWaterColor();
        }
    }

    public bool isAlive()
    {
        return _getWaterQuality() > 0;
    }

    /// <summary>
    /// 水質に合わせて水の色を変える（100%で透明、0%で汚れの色）
    /// </summary>
    public void updateWaterColor()
    {
        // For example, quality 40 gives alpha 0.6.
        waterDirt.color = new Color(0.45f, 0.5f, 0.2f, (100 - _getWaterQuality()) / 100f);
    }

    /// <summary>
    /// 水を交換する。DIEはFoodManagerだけが設定するので、ここでは設定しない。
    /// </summary>
    public void changeWater()
    {
        SetWaterClean();
        updateWaterColor();
        appManager.state = AppManager.STATE.WATER_CHANGE_END;
    }

    public void reset()
    {
        SetWaterClean();
    }

    public void SetWaterClean()
    {
        _setSavedWaterQuality(100);
    }

    public double getHalfWaterQualitySeconds()
    {
        return _getWaterQualityNoticeSeconds(50);
    }

    public double getNearDeathWaterQualitySeconds()
    {
        return _getWaterQualityNoticeSeconds(5);
    }

    //水質計算式
    int _getWaterQuality()
    {
        //最後に保存されてから何秒経過しているかを取得する
        double elapsedSec = timeManager.getPassedSecFromSaveDate(lastWaterQualityUpdateDateSaveKey);

        //最後に保存された時の水質を取得する（最初は綺麗な水）
        int savedPer = PlayerPrefs.GetInt(waterQualitySaveKey, 100);

        //今の水質を計算する
        int nowPer = savedPer - (int)(elapsedSec / _getDirtyWaterSeconds() * 100);
        // A week is 604800 seconds, so one point is 6048 seconds. After 10000 seconds from a saved
        // 100, this gives 100 - 1 = 99.
        nowPer = Mathf.Max(nowPer, 0);

        // 餌と同じく、1ポイント下がるまでは保存しない
        if (nowPer != savedPer)
        {
            // Saving also stamps the time, so saving on every read would drop the part of a point
            // already elapsed.
            _setSavedWaterQuality(nowPer);
        }

        return nowPer;
    }

    void _setSavedWaterQuality(int num)
    {
        num = (int)Mathf.Clamp(num, 0, 100);
        PlayerPrefs.SetInt(waterQualitySaveKey, num);
        timeManager.saveNowDate(lastWaterQualityUpdateDateSaveKey);
    }

    double _getDirtyWaterSeconds()
    {
        return 60 * 60 * 24 * 7; //水が汚れきるまでは一週間
    }

    double _getWaterQualityNoticeSeconds(int per)
    {
        int changePer = _getWaterQuality() - per;
        // For example, quality 80 and per 50 give 6048 × 30 = 181440 seconds. A quality already
        // below per gives a negative value.
        return _getDirtyWaterSeconds() / 100 * changePer;
    }
}
