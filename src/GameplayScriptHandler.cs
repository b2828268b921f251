/*
 * Runs the gameplay scene. Start reads the chosen level and the unlocked count from PlayerPrefs,
 * activates that entry of eLevels, caches its LevelArchitecture and starts the level's cutscene.
 * Other scripts reach it through the static gsh, which the first instance sets. For example,
 * ParkingHandler starts Level_Complete or Level_Fail as coroutines, and LevelArchitecture reads
 * MainCars, Rcc_Camera and CarControls. Most public handlers play a click sound when a
 * SoundManager exists, then switch panels, write PlayerPrefs or load scene 0 or 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using RVP;
using UnityEngine.Advertisements;

public class GameplayScriptHandler : MonoBehaviour {

	[Header("=========Levels Data========")]
	public int selectedLevelPref;
    public string[] ObjectiveTexts;
	public GameObject[] eLevels;

	[Header("=========Vehicles Data========")]
	public Transform[] MainCars;
	public GameObject CarControls;
    public RCC_Camera Rcc_Camera;

    [Header("=========UI Screens========")]
    public GameObject ObjectiveScreen;
	public GameObject CompleteScreen;
	public GameObject FailScreen;
	public GameObject PauseScreen;
    public GameObject GameCompleteScreen;
    public GameObject LoadingScreen;

	[Header("=========Objective Screen========")]
	public GameObject _objectiveText;
	public GameObject Ok_Button;

	[Header("=========External Scripts========")]
	public CutSceneHandler cutSceneHandler;

	[Header("=========Testing========")]
	public bool isCompleteLevel;

	public static GameplayScriptHandler gsh;
	//Private
	Text mObjectiveTextComponet;
	Transform mMainPlayer;

	LevelArchitecture mlevelArchitecture;
	public LevelArchitecture levelArchitecture { get { return mlevelArchitecture;}}
	 
	Animator FadeAnimator;

	/// <summary>
	/// The highest unlocked level, read at Start. Level_Complete compares it with selectedLevelPref
	/// to decide whether to unlock the next level.
	/// </summary>
	int mUnlockedLevels;

    /// <summary>
    /// A failure counter saved in PlayerPrefs. An ad shows while the count is even, so on the 1st,
    /// 3rd and 5th failure and so on.
    /// </summary>
    public int shouldShowLevelFailAd;


    // Use this for initialization
    void Start () {
        // This reset is needed because Next_Level_Pressed loads this scene without undoing the
        // near-zero time scale left by Level_Complete.
        Time.timeScale = 1;
        if (gsh == null)
        {
            gsh = this;
        }
        if (SoundManager._instance)
        {
            SoundManager._instance.PlayGamePlay();
        }

        // With no saved key this selects eLevels[1].
        selectedLevelPref = PlayerPrefs.GetInt("currentLevel", 1);
        
		mUnlockedLevels = PlayerPrefs.GetInt ("unlockedLevel", 1);
        // A saved level past the end of eLevels sends the player back to scene 0 instead of
        // indexing out of range.
        if (selectedLevelPref >= eLevels.Length)
        {
            SceneManager.LoadScene(0);
            return;
        }
	
         
		mObjectiveTextComponet = _objectiveText.GetComponent<Text> ();

		LoadSelectedLevel ();

		cutSceneHandler.CutSceneManager (selectedLevelPref);

        // Seeds the fail counter at 0 on first run, so the first failure shows an ad.
        if (!PlayerPrefs.HasKey("shouldShowLevelFailAd"))
        {
            PlayerPrefs.SetInt("shouldShowLevelFailAd", 0);
            PlayerPrefs.Save();
        }
        shouldShowLevelFailAd = PlayerPrefs.GetInt("shouldShowLevelFailAd");



    }

	void Update () {
	
	}

	public void Ok_Pressed()
	{

		ObjectiveScreen.SetActive (false);
		CarControls.SetActive (true);
    
    }

	public void Pause_Clicked()
	{
        if (SoundManager._instance)
        {
            SoundManager._instance.Play_Button_Clicked();
        }
        CrossSquareAdsUtils.ShowAd();
        CarControls.SetActive (false);
		// Pausing also stalls WaitForSeconds coroutines until Resume_Clicked, Replay_Pressed or
		// Home_Pressed sets the scale back to 1.
		Time.timeScale = 0;
		PauseScreen.SetActive (true);
        ChartBoostHandler.Instance.ShowChartboost();
    }

	public void Resume_Clicked()
	{
        if (SoundManager._instance)
        {
            SoundManager._instance.Play_Button_Clicked();
        }
        CarControls.SetActive (true);
		Time.timeScale = 1;

		PauseScreen.SetActive (false);
	}

	public void Next_Level_Pressed()
	{
        if (SoundManager._instance)
        {
            SoundManager._instance.Play_Button_Clicked();
        }
        LoadingScreen.SetActive(true);
		// Only the current level advances here, because Level_Complete writes the unlock. Start in
		// scene 1 then falls back to scene 0 if the new index is past the end of eLevels.
		PlayerPrefs.SetInt("currentLevel", selectedLevelPref + 1);
		SceneManager.LoadSceneAsync (1);
	}

	public void Replay_Pressed()
	{
        if (SoundManager._instance)
        {
            SoundManager._instance.Play_Button_Clicked();
        }

        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);	
	}

	public void Home_Pressed()
	{
        if (SoundManager._instance)
        {
            SoundManager._instance.Play_Button_Clicked();
        }
        LoadingScreen.SetActive(true);
        // UICanvasHandler.Start reads GP_MM to show the rate-us panel once, if the player has not
        // rated.
        PlayerPrefs.SetInt("GP_MM", 1);
        Time.timeScale = 1;
		SceneManager.LoadSceneAsync (0);	
	}

	public IEnumerator Level_Complete()
	{
        ChartBoostHandler.Instance.ShowChartboost();
        if (SoundManager._instance)
        {
            SoundManager._instance.mAudioSource.enabled = false;
            SoundManager._instance.Play_Level_Complete();
        }
        CrossSquareAdsUtils.ShowAd();
        CarControls.SetActive (false);
		// Unlocks the next level only when the highest unlocked one is finished. Replaying level 2
		// with 5 unlocked leaves the value at 5.
		if (selectedLevelPref == mUnlockedLevels) {
			PlayerPrefs.SetInt ("unlockedLevel", selectedLevelPref + 1);
		}
		// This wait runs before the time scale drops, so it lasts about one real second.
		yield return new WaitForSeconds (1);
		
		// This nearly freezes the scene. The tween below uses setIgnoreTimeScale, so the panel
		// still slides in.
		Time.timeScale = 0.000001f;
        ChartBoostHandler.Instance.ShowChartboost();
        LeanTween.moveLocalY (CompleteScreen, 95, 0.8f).setEase (LeanTweenType.easeInOutCirc).setIgnoreTimeScale (true);
        // Whenever level 8 is finished with more than 8 unlocked, the game-complete panel replaces
        // the normal one. This includes the first clear, which sets unlockedLevel to 9.
        if (PlayerPrefs.GetInt("unlockedLevel", 0) > 8 && selectedLevelPref == 8)
        {
            GameCompleteScreen.SetActive(true);
        }
        else
        {
            CompleteScreen.SetActive(true);

        }
       
        yield return null;
	}

	public IEnumerator Level_Fail()
	{
        if (SoundManager._instance)
        {
            SoundManager._instance.mAudioSource.enabled = false;
            SoundManager._instance.Play_Level_Fail();
        }

        ChartBoostHandler.Instance.ShowChartboost();

        CarControls.SetActive (false);
        // Re-read from PlayerPrefs each time. A count of 0 shows an ad and saves 1, a count of 1
        // skips the ad and saves 2, and so on.
        shouldShowLevelFailAd = PlayerPrefs.GetInt("shouldShowLevelFailAd");
        if (shouldShowLevelFailAd % 2 == 0)
        {
            CrossSquareAdsUtils.ShowAd();
        }
        shouldShowLevelFailAd++;
        PlayerPrefs.SetInt("shouldShowLevelFailAd", shouldShowLevelFailAd);

        Time.timeScale = 0.0001f;
        FailScreen.SetActive (true);

        yield return null;
	}
    public void RateUsClicked()
    {
        if (SoundManager._instance)
        {
            SoundManager._instance.Play_Button_Clicked();
        }
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.drivingapp");
    }

    public void Respawn()
	{
        if (SoundManager._instance)
        {
            SoundManager._instance.Play_Button_Clicked();
        }
        // Moves the existing car back to the current spawn point rather than creating a new one.
        mlevelArchitecture.SpawnPlayer (true);
	}
	void LoadSelectedLevel()
	{
		// Start has already sent indexes at or above eLevels.Length back to scene 0.
		eLevels [selectedLevelPref].SetActive (true);
		mlevelArchitecture = eLevels [selectedLevelPref].GetComponent<LevelArchitecture> ();
	}
	void ShowObjectiveDialogue()
	{
		// ObjectiveTexts shares its index with eLevels, so each level needs a text. Ok_Pressed
		// later hides this panel and enables CarControls.
		mObjectiveTextComponet.text = ObjectiveTexts [selectedLevelPref];
		LeanTween.moveLocalY (_objectiveText, -27, 0.8f).setEase (LeanTweenType.easeInOutCirc);
		LeanTween.moveLocalY (Ok_Button.gameObject, 18, 0.8f).setEase (LeanTweenType.easeInOutCirc);
		ObjectiveScreen.SetActive (true);
    
    }
}
