/*
 * Wraps PlayerPrefs with a getter and setter per saved value: scene history, the rating prompt
 * flag, scores, box open times, the selected bottle, table and background, coins and the item
 * JSON. Missing keys read back as 0 or an empty string, which callers such as
 * ItemsController.LoadItems treat as a first run.
 */
using UnityEngine;

public static class PlayerPrefsData
{
    /// <summary>
    /// Refilled on each GetBottleData call; BottleData is a struct, so callers get a copy.
    /// </summary>
    private static BottleData _savedBottleData;

    public static string GetPreviousScene()
    {
        // Written by SceneLoader before it leaves a scene, and read back by its LoadPreviousScene.
        return PlayerPrefs.GetString("previousScene");
    }

    public static void SavePreviousScene(string scene)
    {
        PlayerPrefs.SetString("previousScene", scene);
    }
    public static int GetRatingWindowShowed()
    {
        return PlayerPrefs.GetInt("ratingWindow");
    }

    /// <summary>
    /// Stores only 1; until this is called the getter returns 0.
    /// </summary>
    public static void SaveRatingWindowShowed()
    {
        PlayerPrefs.SetInt("ratingWindow", 1);
    }
    public static int GetBestScore()
    {
        return PlayerPrefs.GetInt("bestScore");
    }

    public static void SaveBestScore(int score)
    {
        PlayerPrefs.SetInt("bestScore", score);
    }

    public static int GetDailyBoxScore()
    {
        return PlayerPrefs.GetInt("dailyBoxScore");
    }

    public static void SaveDailyBoxScore(int score)
    {
        PlayerPrefs.SetInt("dailyBoxScore", score);
    }

    public static string GetDailyBoxOpenTime()
    {
        return PlayerPrefs.GetString("dailyBox");
    }

    public static void SaveDailyBoxOpenTime(string time)
    {
        PlayerPrefs.SetString("dailyBox", time);
    }

    public static string GetPeriodicBoxOpenTime()
    {
        return PlayerPrefs.GetString("periodicBox");
    }

    public static void SavePeriodicBoxOpenTime(string time)
    {
        PlayerPrefs.SetString("periodicBox", time);
    }

    public static BottleData GetBottleData()
    {
        // The values sit under four separate keys, so a bottle never saved reads as id 0, an empty
        // name and zero force and torque.
        _savedBottleData.id = PlayerPrefs.GetInt("bottleId");
        _savedBottleData.Name = PlayerPrefs.GetString("bottleName");
        _savedBottleData.BaseForce = PlayerPrefs.GetFloat("bottleForce");
        _savedBottleData.BaseTorque = PlayerPrefs.GetFloat("bottleTorque");

        return _savedBottleData;
    }

    public static void SaveBottleData(int id, string name, float force, float torque)
    {
        PlayerPrefs.SetInt("bottleId", id);
        PlayerPrefs.SetString("bottleName", name);
        PlayerPrefs.SetFloat("bottleForce", force);
        PlayerPrefs.SetFloat("bottleTorque", torque);
    }

    public static string GetTable()
    {
        return PlayerPrefs.GetString("selectedTable");
    }

    /// <summary>
    /// Tables and backgrounds are stored by name, which PriceItemData compares with its own _name
    /// to mark the selected entry.
    /// </summary>
    public static void SaveTable(string table)
    {
        PlayerPrefs.SetString("selectedTable", table);
    }

    public static string GetBackground()
    {
        return PlayerPrefs.GetString("selectedBackground");
    }

    public static void SaveBackground(string bg)
    {
        PlayerPrefs.SetString("selectedBackground", bg);
    }

    public static int GetCoins()
    {
        return PlayerPrefs.GetInt("coins");
    }

    /// <summary>
    /// Stores any value, including negatives; range checks are left to callers.
    /// </summary>
    public static void SaveCoins(int coins)
    {
        PlayerPrefs.SetInt("coins", coins);
    }

    public static string GetLoadItems()
    {
        return PlayerPrefs.GetString("loadItems");
    }

    /// <summary>
    /// This is the same key that ItemsController.Save writes directly.
    /// </summary>
    public static void SaveLoadItems(string items)
    {
        PlayerPrefs.SetString("loadItems", items);
    }

    public struct BottleData
    {
        public int id;
        public string Name;
        public float BaseForce;
        public float BaseTorque;
    }
}
