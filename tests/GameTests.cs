using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is static, so every test lives in this one class and they run one at a time.
public class GameTests
{
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
    }

    static string[] Launch(params string[] commands)
    {
        return Play(true, commands);
    }

    static string[] Run(params string[] commands)
    {
        return Play(false, commands);
    }

    static string[] Play(bool start, string[] commands)
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        if (start)
        {
            Program.Start();
        }
        foreach (string command in commands)
        {
            Program.Run(command);
        }
        return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void OpeningTheMenuPlaysMusicCreatesKeysRequestsAdsAndAsksToRateAfterHome()
    {
        string[] output = Launch();
        Assert.Contains("Sound MM", output);
        Assert.Equal(new[] { "Ad RequestAdmobBanner", "Ad RequestAdmobInterstitial", "Ad RequestUnityAds" }, output[^3..]);
        foreach (string key in new[] { "ShouldShowRateUs", "ShouldShowChartboost", "playerCoins", "playerCash" })
        {
            Assert.True(PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == 0, key);
        }

        PlayerPrefs.SetInt("GP_MM", 1);
        Launch();
        Assert.NotNull(GameObject.Find("RateUs"));
        Assert.False(PlayerPrefs.HasKey("GP_MM"));

        PlayerPrefs.SetInt("ShouldShowRateUs", 1);
        PlayerPrefs.SetInt("GP_MM", 1);
        Launch();
        Assert.Null(GameObject.Find("RateUs"));

        PlayerPrefs.SetInt("GP_LL", 1);
        Launch();
        Assert.NotNull(GameObject.Find("LevelSelection"));
        Assert.False(PlayerPrefs.HasKey("GP_LL"));
    }

    [Fact]
    public void LevelSelectionOpensTheUnlockedLevelsOnly()
    {
        PlayerPrefs.SetInt("unlockedLevel", 3);
        Launch();
        Assert.Equal(new[] { "Sound Button", "Ad ShowAd", "Ad ShowBanner" }, Run("click UICanvasHandler.PlayGame"));
        for (int level = 1; level <= 9; level++)
        {
            GameObject button = GameObject.Find("Level" + level);
            Assert.Equal(level <= 3, button.GetComponent<Button>().interactable);
            Assert.Equal(level > 3, button.transform.GetChild(0).gameObject.activeSelf);
        }

        PlayerPrefs.SetInt("unlockedLevel", 9);
        Launch();
        Assert.DoesNotContain(Run("click UICanvasHandler.PlayGame"), line => line.StartsWith("Error"));
        Assert.True(GameObject.Find("Level9").GetComponent<Button>().interactable);
    }

    [Fact]
    public void EachLevelButtonStartsItsLevel()
    {
        foreach (string click in new[] { "UICanvasHandler.LoadLevel 2", "LevelSelectionHandler.OnLevelClicked 3", "MainMenuScriptHandler.LoadLevel 4" })
        {
            int level = click[^1] - '0';
            Assert.Contains("LoadScene Gameplay", Launch("click " + click, "wait 0.1"));
            Assert.Equal(level, PlayerPrefs.GetInt("currentLevel"));
            Assert.NotNull(GameObject.Find("Level" + level));
        }
        Launch("click MainMenuHandler.PlayGame", "wait 0.1");
        Assert.NotNull(GameObject.Find("Level4"));
    }

    [Fact]
    public void BackKeyOpensTheExitDialogAndQuitQuits()
    {
        Launch();
        Assert.Equal(new[] { "Sound Button", "Ad ShowAd" }, Run("key Escape"));
        Assert.NotNull(GameObject.Find("ExitDialog"));
        Assert.Equal(new[] { "Sound Button", "Ad ShowAd", "Quit", "Quit" }, Run("click UICanvasHandler.ExitClicked", "click UICanvasHandler.QuitGame", "click MainMenuHandler.QuitGame"));
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        Launch();
        LinksHandler links = Object.FindObjectsOfType<LinksHandler>()[0];
        string[] output = Run("click UICanvasHandler.MoreGamesClicked", "click UICanvasHandler.RateUsClicked", "click UICanvasHandler.PrivacyPolicyLinkClicked",
            "click UICanvasHandler.FacebookClicked", "click UICanvasHandler.TwitterClicked", "click UICanvasHandler.YoutubeClicked");
        string[] addresses = { links.moreGames, links.rateUs, links.privacyPolicy, links.faceBook, links.twitter, links.youtube };
        Assert.Equal(addresses.Select(a => "OpenURL " + a), output.Where(line => line.StartsWith("OpenURL")));
        Assert.Equal(1, PlayerPrefs.GetInt("ShouldShowRateUs"));
    }

    [Fact]
    public void DialogsOpenAndClose()
    {
        Launch("click UICanvasHandler.SettingDialogueClicked", "click UICanvasHandler.RateusDialogueClicked");
        Assert.NotNull(GameObject.Find("RateUs"));
        Assert.NotNull(GameObject.Find("Settings"));
        Run("click UICanvasHandler.CrossClicked Settings");
        Assert.Null(GameObject.Find("Settings"));
    }

    [Fact]
    public void CoinsAreAddedAndTakenDownToZero()
    {
        Launch("click StoreHandler.UpdateCoins 50 true");
        Assert.Equal(50, PlayerPrefs.GetInt("playerCoins"));
        Run("click StoreHandler.UpdateCoins 20 false");
        Assert.Equal(30, PlayerPrefs.GetInt("playerCoins"));
        Run("click StoreHandler.UpdateCoins 100 false");
        Assert.Equal(0, PlayerPrefs.GetInt("playerCoins"));
    }

    [Fact]
    public void SoundManagerPlaysEachClip()
    {
        Launch();
        string[] output = Run("click SoundManager.Play_Button_Clicked", "click SoundManager.Play_Dialoug_Open", "click SoundManager.Play_Dialogue_Close",
            "click SoundManager.Play_Level_Complete", "click SoundManager.Play_Level_Fail", "click SoundManager.PlayGamePlay", "click SoundManager.PlayMainMenu");
        Assert.Equal(new[] { "Button", "DialogueOpen", "DialogueClosed", "LevelComplete", "LevelFailed", "GP", "MM" }.Select(c => "Sound " + c), output);
    }

    [Fact]
    public void ChartBoostPopupCountsAndOpensTheStore()
    {
        Launch();
        ChartBoostHandler chartBoost = ChartBoostHandler.Instance;
        int shown = chartBoost.showchartboost1;
        Assert.Equal(new[] { "OpenURL " + chartBoost.rateUs }, Run("click ChartBoostHandler.ShowChartboost", "click ChartBoostHandler.DownloadGame"));
        Assert.Equal(shown + 1, chartBoost.showchartboost1);
        Assert.Null(GameObject.Find("ChartboostPopup"));
        Assert.Equal(1, PlayerPrefs.GetInt("ShouldShowChartboost"));

        PlayerPrefs.DeleteKey("ShouldShowChartboost");
        Launch();
        Assert.Equal(new[] { "OpenURL " + ChartBoostHandler.Instance.moreGames }, Run("click ChartBoostHandler.GetItOnPlayStore"));
        Assert.Null(GameObject.Find("ChartboostPopup"));
        Assert.Equal(1, PlayerPrefs.GetInt("ShouldShowChartboost"));
    }

    [Fact]
    public void KeptObjectsOutliveGameplayAndTheSecondChartBoostGoes()
    {
        Launch();
        Object[] kept = { SoundManager._instance, ChartBoostHandler.Instance, MyPlayerPrefsHandler.Instance, DEstroyHandler._instance };
        Assert.Contains("LoadScene MainMenu", Run("click UICanvasHandler.LoadLevel 1", "wait 0.1", "click GameplayScriptHandler.Home_Pressed", "wait 0.1"));
        Assert.Equal(kept, new Object[] { SoundManager._instance, ChartBoostHandler.Instance, MyPlayerPrefsHandler.Instance, DEstroyHandler._instance });
        Assert.All(kept, k => Assert.True(k));
        Assert.Single(Object.FindObjectsOfType<ChartBoostHandler>());
    }
}
