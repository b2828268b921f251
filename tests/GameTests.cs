/*
 * Drives the game as a player would, through the same Program.Start and Program.Run the console
 * host uses, and checks the printed lines, the stored PlayerPrefs and which objects are active.
 * Launch relaunches from the menu, Run goes on from whatever state the previous call left, and
 * PlayLevel launches and starts one level; each returns only the lines printed during that call.
 * Prefs set before a Launch act like a saved game, since Engine.Start clears objects but not
 * prefs.
 */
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
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with no prefs; objects are
    /// cleared by the Launch each test makes before reading any.
    /// </summary>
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

    /// <summary>
    /// Console.SetOut swaps in a fresh writer on every call, so the result holds only this call's
    /// lines; after Program.Start the menu has had Awake, Start and one Update, since Engine.Start
    /// runs one frame that builds the scene and one that runs them.
    /// </summary>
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

    /// <summary>
    /// Clicks LoadLevel on the menu, then waits 0.1 s; with the frame each command adds, that is 1
    /// + 3 + 1 = 5 frames before the given commands.
    /// </summary>
    static string[] PlayLevel(int level, params string[] commands)
    {
        return Launch(new[] { "click UICanvasHandler.LoadLevel " + level, "wait 0.1" }.Concat(commands).ToArray());
    }

    static GameplayScriptHandler Game
    {
        get { return GameplayScriptHandler.gsh; }
    }

    [Fact]
    public void OpeningTheMenuPlaysMusicCreatesKeysRequestsAdsAndAsksToRateAfterHome()
    {
        string[] output = Launch();
        Assert.Contains("Sound MM", output);
        // The three ad requests are the last lines of startup.
        Assert.Equal(new[] { "Ad RequestAdmobBanner", "Ad RequestAdmobInterstitial", "Ad RequestUnityAds" }, output[^3..]);
        foreach (string key in new[] { "ShouldShowRateUs", "ShouldShowChartboost", "playerCoins", "playerCash" })
        {
            Assert.True(PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == 0, key);
        }

        // GP_MM set before a relaunch makes the menu open RateUs and remove the flag.
        PlayerPrefs.SetInt("GP_MM", 1);
        Launch();
        Assert.NotNull(GameObject.Find("RateUs"));
        Assert.False(PlayerPrefs.HasKey("GP_MM"));

        // With ShouldShowRateUs at 1, the same flag leaves the dialog closed.
        PlayerPrefs.SetInt("ShouldShowRateUs", 1);
        PlayerPrefs.SetInt("GP_MM", 1);
        Launch();
        Assert.Null(GameObject.Find("RateUs"));

        // GP_LL opens level selection instead, and is removed the same way.
        PlayerPrefs.SetInt("GP_LL", 1);
        Launch();
        Assert.NotNull(GameObject.Find("LevelSelection"));
        Assert.False(PlayerPrefs.HasKey("GP_LL"));
    }

    [Fact]
    public void LevelSelectionOpensTheUnlockedLevelsOnly()
    {
        // With 3 unlocked, buttons 1 to 3 are interactable with their locks hidden and buttons 4
        // to 9 the reverse; the lock is each button's first child.
        PlayerPrefs.SetInt("unlockedLevel", 3);
        Launch();
        Assert.Equal(new[] { "Sound Button", "Ad ShowAd", "Ad ShowBanner" }, Run("click UICanvasHandler.PlayGame"));
        for (int level = 1; level <= 9; level++)
        {
            GameObject button = GameObject.Find("Level" + level);
            Assert.Equal(level <= 3, button.GetComponent<Button>().interactable);
            Assert.Equal(level > 3, button.transform.GetChild(0).gameObject.activeSelf);
        }

        // 9, the top of the range, opens all nine buttons without an error.
        PlayerPrefs.SetInt("unlockedLevel", 9);
        Launch();
        Assert.DoesNotContain(Run("click UICanvasHandler.PlayGame"), line => line.StartsWith("Error"));
        Assert.True(GameObject.Find("Level9").GetComponent<Button>().interactable);
    }

    [Fact]
    public void EachLevelButtonStartsItsLevel()
    {
        // Three routes into a level; the level is read from the click's last character, so
        // "OnLevelClicked 3" gives '3' - '0' = 3.
        foreach (string click in new[] { "UICanvasHandler.LoadLevel 2", "LevelSelectionHandler.OnLevelClicked 3", "MainMenuScriptHandler.LoadLevel 4" })
        {
            int level = click[^1] - '0';
            Assert.Contains("LoadScene Gameplay", Launch("click " + click, "wait 0.1"));
            Assert.Equal(level, PlayerPrefs.GetInt("currentLevel"));
            Assert.NotNull(GameObject.Find("Level" + level));
        }
        // currentLevel is still 4 from the loop, and PlayGame starts that level.
        Launch("click MainMenuHandler.PlayGame", "wait 0.1");
        Assert.NotNull(GameObject.Find("Level4"));
    }

    [Fact]
    public void BackKeyOpensTheExitDialogAndQuitQuits()
    {
        Launch();
        // One Escape press, read on the frame Run adds, opens the exit dialog.
        Assert.Equal(new[] { "Sound Button", "Ad ShowAd" }, Run("key Escape"));
        Assert.NotNull(GameObject.Find("ExitDialog"));
        // Each QuitGame prints Quit once; Main is not run here, so Quit does not stop the commands
        // after it.
        Assert.Equal(new[] { "Sound Button", "Ad ShowAd", "Quit", "Quit" }, Run("click UICanvasHandler.ExitClicked", "click UICanvasHandler.QuitGame", "click MainMenuHandler.QuitGame"));
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        Launch();
        // Addresses are read from the component itself, so the test holds whatever the scene gives
        // them.
        LinksHandler links = Object.FindObjectsOfType<LinksHandler>()[0];
        string[] output = Run("click UICanvasHandler.MoreGamesClicked", "click UICanvasHandler.RateUsClicked", "click UICanvasHandler.PrivacyPolicyLinkClicked",
            "click UICanvasHandler.FacebookClicked", "click UICanvasHandler.TwitterClicked", "click UICanvasHandler.YoutubeClicked");
        string[] addresses = { links.moreGames, links.rateUs, links.privacyPolicy, links.faceBook, links.twitter, links.youtube };
        Assert.Equal(addresses.Select(a => "OpenURL " + a), output.Where(line => line.StartsWith("OpenURL")));
        // After the links, ShouldShowRateUs is 1.
        Assert.Equal(1, PlayerPrefs.GetInt("ShouldShowRateUs"));
    }

    [Fact]
    public void DialogsOpenAndClose()
    {
        // Both dialogs can be open at once; CrossClicked takes the dialog as a GameObject, which
        // the host finds by name.
        Launch("click UICanvasHandler.SettingDialogueClicked", "click UICanvasHandler.RateusDialogueClicked");
        Assert.NotNull(GameObject.Find("RateUs"));
        Assert.NotNull(GameObject.Find("Settings"));
        Run("click UICanvasHandler.CrossClicked Settings");
        Assert.Null(GameObject.Find("Settings"));
    }

    [Fact]
    public void CoinsAreAddedAndTakenDownToZero()
    {
        // 50 added, then 20 taken gives 30, and taking 100 from 30 stops at 0 instead of going
        // below.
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
        // Each method plays its own clip once, in call order, and nothing else is printed.
        Assert.Equal(new[] { "Button", "DialogueOpen", "DialogueClosed", "LevelComplete", "LevelFailed", "GP", "MM" }.Select(c => "Sound " + c), output);
    }

    [Fact]
    public void ChartBoostPopupCountsAndOpensTheStore()
    {
        Launch();
        ChartBoostHandler chartBoost = ChartBoostHandler.Instance;
        // ShowChartboost raises showchartboost1 by one; DownloadGame opens the rate address, hides
        // the popup and sets ShouldShowChartboost.
        int shown = chartBoost.showchartboost1;
        Assert.Equal(new[] { "OpenURL " + chartBoost.rateUs }, Run("click ChartBoostHandler.ShowChartboost", "click ChartBoostHandler.DownloadGame"));
        Assert.Equal(shown + 1, chartBoost.showchartboost1);
        Assert.Null(GameObject.Find("ChartboostPopup"));
        Assert.Equal(1, PlayerPrefs.GetInt("ShouldShowChartboost"));

        // Without the flag, a relaunch lets GetItOnPlayStore open the more-games address, hide the
        // popup and set the flag again.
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
        // The four kept singletons before a trip to a level and back; after it each static still
        // points at the same live instance, and only one ChartBoostHandler is active although the
        // rebuilt menu made another.
        Object[] kept = { SoundManager._instance, ChartBoostHandler.Instance, MyPlayerPrefsHandler.Instance, DEstroyHandler._instance };
        Assert.Contains("LoadScene MainMenu", Run("click UICanvasHandler.LoadLevel 1", "wait 0.1", "click GameplayScriptHandler.Home_Pressed", "wait 0.1"));
        Assert.Equal(kept, new Object[] { SoundManager._instance, ChartBoostHandler.Instance, MyPlayerPrefsHandler.Instance, DEstroyHandler._instance });
        // Assert.True on an Object uses its bool conversion, which is false once destroyed.
        Assert.All(kept, k => Assert.True(k));
        Assert.Single(Object.FindObjectsOfType<ChartBoostHandler>());
    }

    [Fact]
    public void StartingALevelSpawnsTheCarAndWiresCameraAndControls()
    {
        Assert.Contains("Sound GP", PlayLevel(2));
        Assert.NotNull(GameObject.Find("Level2"));
        Transform car = GameObject.Find("Car(Clone)").transform;
        // The clone stands at Spawn1, (0, 0, 10); the camera follows its transform and the mobile
        // buttons hold its controller alone.
        Assert.Equal(new Vector3(0, 0, 10), car.position);
        Assert.Same(car, Game.Rcc_Camera.playerCar);
        Assert.Equal(new[] { car.GetComponent<RCC_CarControllerV3>() }, Game.CarControls.GetComponent<RCC_MobileButtons>().carControllers);
        Assert.True(PlayerPrefs.HasKey("shouldShowLevelFailAd") && PlayerPrefs.GetInt("shouldShowLevelFailAd") == 0);

        // Level 8 is the last slot of eLevels, and Next from it returns to the menu without an
        // error.
        string[] output = PlayLevel(8, "click GameplayScriptHandler.Next_Level_Pressed", "wait 0.1");
        Assert.Contains("LoadScene MainMenu", output);
        Assert.DoesNotContain(output, line => line.StartsWith("Error"));
    }

    [Fact]
    public void CutScenesShowForTheirTimeThenFadeAndHandOverTheControls()
    {
        // Each tuple is level, cut scene index and the wait before the fade: "wait 6.7" runs 201 +
        // 1 frames with no FadeIn yet, FadeIn must come within "wait 0.3" (10 frames), and FadeOut
        // within 1 s more, after which the scene is off and the controls on.
        foreach (var (level, scene, seconds) in new[] { (1, 1, "6.7"), (2, 2, "3.7"), (6, 4, "3.7"), (7, 5, "4.7") })
        {
            PlayLevel(level);
            GameObject cutScene = GameObject.Find("CutScene" + scene);
            Assert.NotNull(cutScene);
            Assert.DoesNotContain("Animation FadeIn", Run("wait " + seconds));
            Assert.Equal(new[] { "Animation FadeIn" }, Run("wait 0.3"));
            Assert.True(cutScene.activeSelf);
            Assert.Contains("Animation FadeOut", Run("wait 1"));
            Assert.False(cutScene.activeSelf);
            Assert.True(Game.CarControls.activeSelf);
        }

        // Level 5 has no cut scene here: the controls are off at first and on within 1 s.
        PlayLevel(5);
        Assert.False(Game.CarControls.activeSelf);
        Run("wait 1");
        Assert.True(Game.CarControls.activeSelf);

        // "wait 0" still runs one frame besides the command's own, and CutScene3 is showing; one
        // more frame, run here by "show", ends it and turns the controls on.
        Launch("click UICanvasHandler.LoadLevel 3", "wait 0");
        Assert.NotNull(GameObject.Find("CutScene3"));
        Run("show");
        Assert.Null(GameObject.Find("CutScene3"));
        Assert.True(Game.CarControls.activeSelf);
    }

    [Fact]
    public void ParkingCompletesTheLevelUnlocksTheNextAndSlidesTheScreenIn()
    {
        // Parking, then a hurdle: only the completion counts, ending in the complete sound and an
        // ad, with the controls off and level 2 unlocked.
        string[] output = PlayLevel(1, "enter Parking", "enter Hurdle");
        Assert.Equal(new[] { "Sound LevelComplete", "Ad ShowAd" }, output[^2..]);
        Assert.False(Game.CarControls.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("unlockedLevel"));
        // The complete screen is not active at once; within 1 s it is, part way up, with time
        // nearly stopped, so its slide runs on unscaled time and ends at y 95 after 0.8 s more.
        Assert.Null(GameObject.Find("CompleteScreen"));
        Run("wait 1");
        Transform screen = GameObject.Find("CompleteScreen").transform;
        Assert.InRange(screen.localPosition.y, 0, 94);
        Assert.True(Time.timeScale < 0.001f);
        Run("wait 0.8");
        Assert.Equal(95, screen.localPosition.y);

        // Completing level 1 with 3 already unlocked keeps 3.
        PlayerPrefs.SetInt("unlockedLevel", 3);
        PlayLevel(1, "enter Parking");
        Assert.Equal(3, PlayerPrefs.GetInt("unlockedLevel"));

        PlayerPrefs.SetInt("unlockedLevel", 8);
        // Finishing level 8 shows the game-complete screen and not the level-complete one.
        PlayLevel(8, "enter Parking", "wait 1");
        Assert.NotNull(GameObject.Find("GameCompleteScreen"));
        Assert.Null(GameObject.Find("CompleteScreen"));
    }

    [Fact]
    public void HurdleFailsTheLevelWithAnAdOnEveryOtherFail()
    {
        // A hurdle first fails the level, and the later Parking does not complete it.
        string[] output = PlayLevel(1, "enter Hurdle", "enter Parking");
        Assert.Equal(new[] { "Sound LevelFailed", "Ad ShowAd" }, output[^2..]);
        Assert.NotNull(GameObject.Find("FailScreen"));
        Assert.False(Game.CarControls.activeSelf);
        // Fails 2 to 5 after replays: the ad shows on the odd ones, 3 and 5, so with the first
        // fail every other fail has an ad.
        for (int fail = 2; fail <= 5; fail++)
        {
            output = Run("click GameplayScriptHandler.Replay_Pressed", "wait 0.1", "enter Hurdle");
            Assert.Equal(fail % 2 == 1, output.Contains("Ad ShowAd"));
        }
    }

    [Fact]
    public void SecondSpotMovesTheCheckpointOnceAndRespawnReturnsThere()
    {
        // A second SecondSpot entry gives no error, and Respawn puts the car at Spawn2, world z
        // 50.
        string[] output = PlayLevel(1, "enter SecondSpot", "enter SecondSpot", "click GameplayScriptHandler.Respawn");
        Assert.DoesNotContain(output, line => line.StartsWith("Error"));
        Assert.Equal(new Vector3(0, 0, 50), GameObject.Find("Car(Clone)").transform.position);
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestartsIt()
    {
        // With time scale 0 the engine clock stands still, so 8 s of frames bring no
        // WaitForSeconds to an end and no cut-scene fade.
        string[] output = PlayLevel(1, "click GameplayScriptHandler.Pause_Clicked", "wait 8");
        Assert.Contains("Ad ShowAd", output);
        Assert.DoesNotContain("Animation FadeIn", output);
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("PauseScreen"));
        Assert.False(Game.CarControls.activeSelf);
        // After resuming, 7 s of scaled time is enough for level 1's fade, which comes between 6.7
        // and 7 s.
        Assert.Contains("Animation FadeIn", Run("click GameplayScriptHandler.Resume_Clicked", "wait 7"));
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("PauseScreen"));
        Assert.True(Game.CarControls.activeSelf);
    }

    [Fact]
    public void NextReplayAndHomeLeaveTheLevel()
    {
        PlayLevel(2, "click GameplayScriptHandler.Next_Level_Pressed", "wait 0.1");
        Assert.Equal(3, PlayerPrefs.GetInt("currentLevel"));
        Assert.NotNull(GameObject.Find("Level3"));
        Run("enter Hurdle", "click GameplayScriptHandler.Replay_Pressed", "wait 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(GameObject.Find("Level3"));
        Assert.Null(GameObject.Find("FailScreen"));
        Assert.Contains("LoadScene MainMenu", Run("click GameplayScriptHandler.Home_Pressed", "wait 0.1"));
        Assert.NotNull(GameObject.Find("RateUs"));
    }

    [Fact]
    public void RateUsInGameplayOpensTheStore()
    {
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.drivingapp", PlayLevel(1, "click GameplayScriptHandler.RateUsClicked"));
    }

    [Fact]
    public void ObjectiveOkHidesTheObjectiveAndTurnsControlsOn()
    {
        PlayLevel(1);
        // Shown by the test itself, so only the effect of Ok_Pressed is checked.
        Game.ObjectiveScreen.SetActive(true);
        Run("click GameplayScriptHandler.Ok_Pressed");
        Assert.False(Game.ObjectiveScreen.activeSelf);
        Assert.True(Game.CarControls.activeSelf);
    }

    [Fact]
    public void StreetLightStaysFullThenDimsToZero()
    {
        // 0.2 s into the level the light is still 1, about half after 0.5 s more, and 0 after 2 s
        // more.
        PlayLevel(1, "wait 0.2");
        Light light = GameObject.Find("Streetlight").GetComponent<Light>();
        Assert.Equal(1, light.intensity);
        Run("wait 0.5");
        Assert.InRange(light.intensity, 0.4f, 0.6f);
        Run("wait 2");
        Assert.Equal(0, light.intensity);
    }

    [Fact]
    public void SparkMakerDestroysItsSparkAfterDeadTimeAndMakesAnother()
    {
        // The first spark exists once the level loads, under SparkMaker; 1.8 s later it is alive,
        // and 0.2 s after that, its DeadTime of 2 s, it is gone and a new one is there.
        // Assert.True(spark) uses the bool conversion, since the reference itself stays non-null.
        PlayLevel(1);
        GameObject spark = GameObject.Find("Spark(Clone)");
        Assert.Equal("SparkMaker", spark.transform.parent.name);
        Run("wait 1.8");
        Assert.True(spark);
        Run("wait 0.2");
        Assert.False(spark);
        Assert.NotNull(GameObject.Find("Spark(Clone)"));
    }
}
