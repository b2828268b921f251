/*
 * Keeps one instance alive across scene loads, counts ShowChartboost calls, and lets two buttons
 * hide the _chartboost panel, save a flag and open a URL field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class ChartBoostHandler : MonoBehaviour
{
    [Header("ChARTBOOST")]
    public Transform _chartboost;
    /// <summary>
    /// Static, so the count is shared and survives scene loads; showchartboost1 only mirrors it on
    /// the instance.
    /// </summary>
    public static int showchartboost = 0;
    public string moreGames;
    public string rateUs;
    public int showchartboost1;

    public static ChartBoostHandler Instance = null;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(Instance);
        }
        else
        {
            // A later copy, such as one from reloading the first scene, destroys its whole
            // GameObject so Instance stays the first one.
            Destroy(gameObject);
        }
    }
    public void ShowChartboost()
    {
        showchartboost = showchartboost + 1;
        showchartboost1 = showchartboost;
    }
    public void DownloadGame()
    {
        _chartboost.gameObject.SetActive(false);
        PlayerPrefs.SetInt("ShouldShowChartboost", 1);
        Application.OpenURL(rateUs);
    }
    public void GetItOnPlayStore()
    {
        _chartboost.gameObject.SetActive(false);
        PlayerPrefs.SetInt("ShouldShowChartboost", 1);
        Application.OpenURL(moreGames);
    }
    IEnumerator HideChartboost(float delayTime)
    {
        // Stalls while timeScale is zero, since WaitForSeconds uses scaled time.
        yield return new WaitForSeconds(delayTime);
        _chartboost.gameObject.SetActive(false);
    }
}
