/*
 * Drives the main menu canvas. Start begins menu music, seeds the rate-us and Chartboost flags,
 * reacts to flags left by gameplay, requests ads and shows a Chartboost ad. Most button methods
 * play a click sound, then forward to MainMenuHandler or LinksHandler or open and close panels.
 * PlayGame enables the buttons of unlocked levels before showing level selection. LoadLevel saves
 * the chosen level under currentLevel, which GameplayScriptHandler reads in scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class UICanvasHandler : MonoBehaviour
{
    public MainMenuHandler _MainMenuHandler;
    public LevelSelectionHandler _LevelSelectionHandler;
    public MissionSelectionHandler _MissionSelectionHandler;
    public StoreHandler _StoreHandler;
    public LinksHandler _LinksHandler;

    [Header("UI CANVASES")]
    public GameObject SettingScreen;
    public GameObject RateusScreen;
    public GameObject LSS;
    public GameObject LoadingScreen;
    public GameObject Logo;

    [Header("Levels")]
    public GameObject[] Levels;

    [Header("Settings")]
    public bool ClearPrefs;

    int mCurrentLevel;
    int mUnlockedLevels;

    //Coroutine for requesting Ads
    IEnumerator InitializeAds()
    {
        // Requests the three ad types after a half-second delay.
        yield return new WaitForSeconds(.5f);
        CrossSquareAdsUtils.RequestAdmobBanner();
        CrossSquareAdsUtils.RequestAdmobInterstitial();
        CrossSquareAdsUtils.RequestUnityAds();
    }
	private void OnEnable () {
	}
    void Awake()
    {
    }
    // Intialization==================
    void Start()
    {
        if (SoundManager._instance != null)
        {
            SoundManager._instance.PlayMainMenu();
        }

        // ShouldShowRateUs stays 0 until LinksHandler.RateUsClicked sets it to 1.
        if (!PlayerPrefs.HasKey("ShouldShowRateUs"))
        {
            PlayerPrefs.SetInt("ShouldShowRateUs", 0);
        }

        if (!PlayerPrefs.HasKey("ShouldShowChartboost"))
        {
            PlayerPrefs.SetInt("ShouldShowChartboost", 0);
        }
        // A GP_LL value of 1 is cleared and opens level selection directly. Otherwise a GP_MM set
        // by Home_Pressed shows the rate-us panel once, and only while the player has not rated.
        if (PlayerPrefs.GetInt("GP_LL", 0) == 1)
        {
            PlayerPrefs.DeleteKey("GP_LL");
            PlayGame();
        }
        else if (PlayerPrefs.GetInt("ShouldShowRateUs") == 0 && PlayerPrefs.GetInt("GP_MM", 0) == 1)
        {
            PlayerPrefs.DeleteKey("GP_MM");
            RateusScreen.SetActive(true);
        }
        CrossSquareAdsUtils.RequestAdmobBanner();
        CrossSquareAdsUtils.RequestAdmobInterstitial();
        CrossSquareAdsUtils.RequestUnityAds();
        ChartBoostHandler.Instance.ShowChartboost();

    }

    public void PlayGame()
    {
        if (SoundManager._instance)
        {
            SoundManager._instance.Play_Button_Clicked();
        }
        LevelCheck();
    }

    //Back key presses
    void Update()
    {
        // Unity reports the Android back button as Escape, so it also opens the exit dialog.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ExitClicked();
        }
    }

    //Pass this data to Main menu handler====================
    public void ExitClicked()
    {
        if (SoundManager._instance)
        {
            SoundManager._instance.Play_Button_Clicked();
        }
        _MainMenuHandler.ExitClicked();
    }
    public void MoreGamesClicked()
    {
        _LinksHandler.MoreGamesClicked();
    }

    //Pass data to Links handler to open links==============
    public void RateUsClicked()
    {
        if (SoundManager._instance)
        {
            SoundManager._instance.Play_Button_Clicked();
        }
        _LinksHandler.RateUsClicked();
    }
    public void PrivacyPolicyLinkClicked()
    {
        if (SoundManager._instance)
        {
            SoundManager._instance.Play_Button_Clicked();
        }
        _LinksHandler.PrivacyPolicyLinkClicked();
    }
    public void FacebookClicked()
    {
        _LinksHandler.FacebookClicked();
    }
    public void TwitterClicked()
    {
        _LinksHandler.TwitterClicked();
    }
    public void YoutubeClicked()
    {
        _LinksHandler.YoutubeClicked();
    }

    //Open dialogue boxes==================
    public void SettingDialogueClicked()
    {
        if (SoundManager._instance)
        {
            SoundManager._instance.Play_Button_Clicked();
        }
        SettingScreen.SetActive(true);
    }

    public void RateusDialogueClicked()
    {
        RateusScreen.SetActive(true);
    }

    //For all dialogue boxes cross button
    public void CrossClicked(GameObject go)
    {
        if (SoundManager._instance)
        {
            SoundManager._instance.Play_Button_Clicked();
        }
        // Closes whichever panel the caller passes in, so one method serves every dialog's close
        // button.
        go.SetActive(false);
    }

    //======================

    public void LoadLevel(int num)
    {
        if (SoundManager._instance)
        {
            SoundManager._instance.Play_Button_Clicked();
        }
        LoadingScreen.SetActive(true);
        // GameplayScriptHandler.Start reads this same key, and a value at or past its
        // eLevels.Length returns the player to scene 0.
        PlayerPrefs.SetInt("currentLevel", num);
        SceneManager.LoadSceneAsync(1);
    }

    void LevelCheck()
    {
        // An unlockedLevel of 3 enables Levels[0] to Levels[2], and a value above Levels.Length
        // runs past the array. Buttons are only enabled here, never disabled.
        mUnlockedLevels = PlayerPrefs.GetInt("unlockedLevel", 1);
        // Levels[0] is level 1, so the buttons of levels 1 to unlockedLevel are opened.
        for (int i = 0; i < mUnlockedLevels; i++)
        {
            Levels[i].GetComponent<Button>().interactable = true;
        }
        LSS.SetActive(true);
        CrossSquareAdsUtils.ShowAd();
        CrossSquareAdsUtils.ShowBanner();

    }

    //the Quit button script====================
    public void QuitGame()
    {
        Application.Quit();
    }
}
