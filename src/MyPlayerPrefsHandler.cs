/*
 * Wraps PlayerPrefs behind key names set in the inspector and keeps the first instance as the
 * persistent static Instance. Awake seeds the coins and cash keys with 0 when they are missing.
 * The level getters have no seed, so PlayerPrefs.GetInt returns 0 for a key that was never
 * written.
 */
using UnityEngine;

public class MyPlayerPrefsHandler : MonoBehaviour
{
    public static MyPlayerPrefsHandler Instance;

    [Header("/**********  Add Your Prefs Names Here  **********/")]
    public string playerCoins;
    public string playerCash;
    public string currentLevel;
    public string totalLevels;
    public string unlockedLevels;


    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        // This runs on every copy's Awake, including copies that do not become Instance.
        if (!PlayerPrefs.HasKey(playerCoins))
        {
            PlayerPrefs.SetInt(playerCoins, 0);
        }

        if (!PlayerPrefs.HasKey(playerCash))
        {
            PlayerPrefs.SetInt(playerCash, 0);
        }
    }

    public int GetPlayerCoins()
    {
        return PlayerPrefs.GetInt(playerCoins);  
    }

    public void SetPlayerCoins(int coins)
    {
        PlayerPrefs.SetInt(playerCoins, coins);
    }

    public int GetCurrentLevel()
    {
        return PlayerPrefs.GetInt(currentLevel);
    }

    public void SetCurrentLevel(int level)
    {
        PlayerPrefs.SetInt(currentLevel, level);
    }

    public int GetUnlockedLevels()
    {
        return PlayerPrefs.GetInt(unlockedLevels);
    }
}
