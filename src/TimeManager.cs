/*
 * Stores moments in PlayerPrefs as DateTime.ToBinary text under a key and gives the seconds since
 * them. Reading a key that holds nothing first stores the current time, so the answer is then
 * about 0. The first-save key counts from the start, and reset restarts it together with the
 * last-save key.
 */
using UnityEngine;
using System;

public class TimeManager : MonoBehaviour
{

    string firstSaveDateSaveKey = "firstSaveDate";
    string lastSaveDateSaveKey = "lastSaveDate";

    /// <summary>
    /// 初回起動から何秒経過しているかを返す
    /// </summary>
    public double getPassedSecFromFirstSaveDate()
    {
        return getPassedSecFromSaveDate(firstSaveDateSaveKey);
    }

    /// <summary>
    /// 最終保存から何秒経過しているかを返す
    /// </summary>
    public double getPassedSecFromLastSaveDate()
    {
        return getPassedSecFromSaveDate(lastSaveDateSaveKey);
    }

    public void updateLastSaveDateString()
    {
        saveNowDate(lastSaveDateSaveKey);
    }

    public string getFirstSaveDateString()
    {
        return _getSaveDateString(firstSaveDateSaveKey);
    }

    /// <summary>
    /// 機種変更で引き継いだ初回起動日時（getFirstSaveDateStringの形式）を設定する
    /// </summary>
    public void forceSetFirstSaveDate(string dateString)
    {
        PlayerPrefs.SetString(firstSaveDateSaveKey, dateString);
    }

    public void reset()
    {
        // 日数と大きさを最初からにする
        saveNowDate(firstSaveDateSaveKey);
        saveNowDate(lastSaveDateSaveKey);
    }

    /// <summary>
    /// 保存された日時から何秒経過しているかを返す。未保存なら今を保存するので0になる。
    /// </summary>
    public double getPassedSecFromSaveDate(string saveKey)
    {
        //新しい方からひいたほうが負にならないからこの順番になっている
        DateTime now = DateTime.Now;
        // Convert.ToInt64 throws on text that is not a number, so a string passed to
        // forceSetFirstSaveDate must be ToBinary text as well.
        DateTime saveDate = DateTime.FromBinary(Convert.ToInt64(_getSaveDateString(saveKey)));
        // This is negative if the device clock is set before the saved moment.
        return (now - saveDate).TotalSeconds;
    }

    public void saveNowDate(string saveKey)
    {
        // FoodManagerと同じくDateTime.ToBinaryのテキストで保存する
        PlayerPrefs.SetString(saveKey, DateTime.Now.ToBinary().ToString());
    }

    string _getSaveDateString(string saveKey)
    {
        if (string.IsNullOrEmpty(PlayerPrefs.GetString(saveKey)))
        {
            saveNowDate(saveKey);
        }
        return PlayerPrefs.GetString(saveKey);
    }
}
