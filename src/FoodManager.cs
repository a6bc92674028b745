/*
 * Tracks a hunger gauge from 0 to 100 that drains with wall-clock time and drives the death state.
 * The gauge is never ticked: each read recomputes it from the saved value and the seconds since
 * the saved timestamp, writes back any drained value with a new timestamp, and returns it. Update
 * refreshes the percentage text about once a second unless AppManager is waiting, dead or
 * resetting, and a zero reading switches AppManager to DIE. Spawned food objects are kept in a
 * list that other components read and shrink.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class FoodManager : MonoBehaviour
{

    List<GameObject> foodObjList = new List<GameObject>();

    public GameObject foodPrefab;
    public Text foodText;
    string lastHungryParamUpdateDateSaveKey = "lastHungryParamUpdateDate";
    string hungryParamSaveKey = "hungryParam";
    float UPDATE_INTERVAL_SEC = 1;
    float updateIntervalCount;

    AppManager appManager;

    void Start()
    {
        appManager = FindObjectOfType<AppManager>();
    }

    void Update()
    {
        updateIntervalCount += Time.deltaTime;
        // The counter resets only after the state check passes, so while the app is blocked it
        // keeps growing and the refresh runs on the first unblocked frame.
        if (updateIntervalCount > UPDATE_INTERVAL_SEC)
        {
            if (appManager.state == AppManager.STATE.CANT_UPDATE_WAITING ||
                 appManager.state == AppManager.STATE.DIE ||
                     appManager.state == AppManager.STATE.RESET)
            {
                return;
            }
            updateIntervalCount = 0;
            _updateFoodText();
        }
    }

    public bool isAlive()
    {
        // Reading the gauge here also saves any drain since the last save, because _getHungryParam
        // writes back.
        return _getHungryParam() > 0;
    }

    public void updateFoodText()
    {
        _updateFoodText();
    }

    void _updateFoodText()
    {
        int per = _getHungryParam();
        foodText.text = per.ToString() + "%";
        if (per <= 0)
        {
            appManager.state = AppManager.STATE.DIE;
        }
    }

    public void PostFood()
    {
        // Each food spawns at y = 5 with a random x between -2.5 and 2.5.
        var randX = UnityEngine.Random.Range(-2.5f, 2.5f);
        Vector2 pos = new Vector2(randX, 5);
        GameObject foodObj = (GameObject)Instantiate(foodPrefab, pos, transform.rotation);
        foodObj.name = "food";
        AddCurrentFood(foodObj);
    }

    void AddCurrentFood(GameObject foodObj)
    {
        foodObjList.Add(foodObj);
    }

    public void MinusCurrentFood(GameObject foodObj)
    {
        // List.Remove does nothing if the object is not in the list, so removing it a second time
        // has no effect.
        foodObjList.Remove(foodObj);
    }

    public bool IsFoodExist()
    {
        return foodObjList.Count > 0;
    }

    public List<GameObject> GetFoodObjList()
    {
        return foodObjList;
    }

    public void EatFood()
    {
        int per = _getHungryParam();
        // Feeding adds 10 to the already-drained value, and the setter clamps the result, so 95
        // becomes 100 rather than 105.
        per += 10;
        _setSavedHungryParam(per);
        _updateFoodText();
        FindObjectOfType<Player>().FoodEatEnd();
    }


    int _getSavedHungryParam()
    {
        // With no saved value, the gauge starts at 70.
        return PlayerPrefs.GetInt(hungryParamSaveKey, 70);
    }

    void _setSavedHungryParam(int num)
    {
        // Clamping keeps the stored value within 0..100, and every store also stamps the current
        // time as the reference point for the next drain.
        num = (int)Mathf.Clamp(num, 0, 100);
        PlayerPrefs.SetInt(hungryParamSaveKey, num);
        _updateLastHungryParamUpdateDateString();
    }

    void _updateLastHungryParamUpdateDateString()
    {
        DateTime now = DateTime.Now;
        // ToBinary keeps the DateTimeKind, so FromBinary reads the value back as a local time that
        // can be subtracted from DateTime.Now.
        PlayerPrefs.SetString(lastHungryParamUpdateDateSaveKey, now.ToBinary().ToString());
    }

    double _getPassedSecFromLastHungryParamUpdateDate()
    {
        //新しい方からひいたほうが負にならないからこの順番になっている
        DateTime now = DateTime.Now;
        string lastSaveDateString = _getLastHungryParamUpdateDateString();
        DateTime lastHungryParamDate = DateTime.FromBinary(Convert.ToInt64(lastSaveDateString));
        double passedSec = (now - lastHungryParamDate).TotalSeconds;
        return passedSec;
    }

    string _getLastHungryParamUpdateDateString()
    {
        string ret = PlayerPrefs.GetString(lastHungryParamUpdateDateSaveKey);
        // When nothing is stored yet, the method stamps the current time and reads again; the
        // second read finds that value, so the recursion goes one level deep and the first elapsed
        // time is about zero.
        if (string.IsNullOrEmpty(ret))
        {
            _updateLastHungryParamUpdateDateString();
            return _getLastHungryParamUpdateDateString();
        }
        return ret;
    }

    //栄養ゲージ計算式
    int _getHungryParam()
    {
        //最後に保存されてから何秒経過しているかを取得する
        double elapsedSec = _getPassedSecFromLastHungryParamUpdateDate();

        //最後に保存された時のヘルスパラメータを取得する
        int savedPer = _getSavedHungryParam();

        //今のヘルスパラメータを計算する
        int nowPer = savedPer - (int)(elapsedSec / _getDeathHungrySeconds() * 100);
        // The drain is 100 points over 345600 s. For example, a saved 70 with 34560 s elapsed
        // gives 70 - 10 = 60. The cast truncates, so less than 3456 s drains nothing.
        nowPer = Mathf.Max(nowPer, 0);

        // Writing only on change lets elapsed time build up between polls; writing every second
        // would reset the timestamp each time, and the truncated drain would stay at 0.
        if (nowPer != savedPer)
        {
            _setSavedHungryParam(nowPer);
        }

        return nowPer;
    }

    double _getDeathHungrySeconds()
    {
        return 60 * 60 * 24 * 4; //実際にゲージが無くなるまでは４日
    }

    public double getHungryNoticeSeconds(int per)
    {
        int nowPer = _getHungryParam();
        int changePer = nowPer - per;
        // Returns the seconds until the gauge falls from its current value to per. For example,
        // now 60 and per 20 gives 345600 / 100 * 40 = 138240 s; a per above the current value
        // gives a negative result.
        return _getDeathHungrySeconds() / 100 * changePer;
    }

    public void reset()
    {
        // Refills the gauge to 100 and restarts the drain clock.
        _setSavedHungryParam(100);
    }
}
