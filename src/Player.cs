/*
 * Moves the jellyfish toward the first food in FoodManager's list at speed units per second. On
 * arrival it removes that food from the count, destroys it and calls FoodManager.EatFood. isEating
 * then stays true until FoodEatEnd is called, so no new food is chased in between. It also keeps
 * the player's name and type in PlayerPrefs, and Start sets the type to Jellyfish when none is
 * saved.
 */
using UnityEngine;

// クラゲの種類
public enum PlayerType
{
    None,       // 未設定
    Jellyfish,  // クラゲ
}

public class Player : MonoBehaviour
{

    // 泳ぐ速さ（秒速）
    public float speed = 2f;
    // 左右反転（泳ぐ向きに合わせる）
    public bool isFlip;

    string playerNameSaveKey = "playerName";
    string playerTypeSaveKey = "playerType";
    bool isEating;

    FoodManager foodManager;

    void Start()
    {
        foodManager = FindObjectOfType<FoodManager>();
        // 種類が未設定なら新しいクラゲが来たので、種類を決めて保存する
        if (GetPlayerType() == PlayerType.None)
        {
            PlayerPrefs.SetInt(playerTypeSaveKey, (int)PlayerType.Jellyfish);
        }
    }

    void Update()
    {
        // This early return keeps the [0] below from running while eating or whenever IsFoodExist
        // is false.
        if (isEating || !foodManager.IsFoodExist())
        {
            return;
        }

        //最初の餌に向かって泳ぐ
        GameObject food = foodManager.GetFoodObjList()[0];
        Vector3 foodPos = food.transform.position;
        if (foodPos.x != transform.position.x)
        {
            // An equal x leaves isFlip unchanged, so the facing holds while swimming straight up
            // or down.
            isFlip = foodPos.x < transform.position.x;
        }
        transform.position = Vector3.MoveTowards(transform.position, foodPos, speed * Time.deltaTime);

        //餌に着いたら食べる
        if (Vector3.Distance(transform.position, foodPos) == 0)
        {
            isEating = true;
            foodManager.MinusCurrentFood(food);
            Destroy(food);
            foodManager.EatFood();
        }
    }

    /// <summary>
    /// FoodManager.EatFoodから呼ばれる、食事の終わり
    /// </summary>
    public void FoodEatEnd()
    {
        isEating = false;
    }

    public string GetPlayerName()
    {
        string playerName = PlayerPrefs.GetString(playerNameSaveKey, string.Empty);
        // A saved empty name falls back to the default, so storing "" restores it.
        return string.IsNullOrEmpty(playerName) ? Define.DEFAULT_PLAYER_NAME : playerName;
    }

    public void SetPlayerName(string playerName)
    {
        PlayerPrefs.SetString(playerNameSaveKey, playerName);
    }

    public PlayerType GetPlayerType()
    {
        return (PlayerType)PlayerPrefs.GetInt(playerTypeSaveKey, (int)PlayerType.None);
    }

    public void ResetPlayerType()
    {
        PlayerPrefs.SetInt(playerTypeSaveKey, (int)PlayerType.None);
    }
}
