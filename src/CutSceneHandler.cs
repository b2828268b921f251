/*
 * Plays a per-level cutscene at the start of gameplay and then enables
 * GameplayScriptHandler.gsh.CarControls. CutSceneManager maps a level number to a coroutine. Each
 * coroutine shows its entry of Cutscenes, waits, may fade through black, hides the entry and turns
 * the controls on. The fade uses the Animator on the first child of FadeToBlackScreen, which Awake
 * caches, so that child must have FadeIn and FadeOut states.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CutSceneHandler : MonoBehaviour {

	public GameObject FadeToBlackScreen;
	public GameObject[] Cutscenes;
	public static CutSceneHandler _instance;
	Animator FadeAnimator;
    void Awake()
    {
		if (_instance == null)
		{
			_instance = this;
		}
        FadeAnimator = FadeToBlackScreen.transform.GetChild(0).GetComponent<Animator>();
    }

    /// <summary>
    /// Level 5 only waits one second and shows no cutscene object. Level 6 plays Cutscenes[4] and
    /// level 7 plays Cutscenes[5]. Any other number, such as 3, shows and hides Cutscenes[3] with
    /// zero delays, so that entry must exist.
    /// </summary>
    public void CutSceneManager(int num)
    {
        if (num == 1)
        {
            StartCoroutine(Level1CutScene());
        }
        else if (num == 2)
        {
            StartCoroutine(Level2CutScene());
        }
        else if (num == 5)
        {
            StartCoroutine(Level3CutScene());
        }
        else if (num == 6)
        {
            StartCoroutine(Level4CutScene());
        }
        else if(num == 7) 
        {
            StartCoroutine(Level5CutScene());
        }
        else
            StartCoroutine(LevelCutScene(0, 0, num));

    }
	IEnumerator Level1CutScene()
	{
		Cutscenes[1].SetActive(true);
		 yield return new WaitForSeconds(7);
		StartCoroutine(FadeToBlack(1));
		yield return new WaitForSeconds(1);
		StartCoroutine(FadeToBlack(-1));
		Cutscenes[1].SetActive (false);
		GameplayScriptHandler.gsh.CarControls.SetActive (true);
	}
    IEnumerator Level4CutScene()
    {
        Cutscenes[4].SetActive(true);
        yield return new WaitForSeconds(4);
        StartCoroutine(FadeToBlack(1));
        yield return new WaitForSeconds(1);
        Cutscenes[4].SetActive(false);
        GameplayScriptHandler.gsh.CarControls.SetActive(true);
    }
    IEnumerator Level3CutScene()
    {
        yield return new WaitForSeconds(1);
        GameplayScriptHandler.gsh.CarControls.SetActive(true);
    }
    IEnumerator Level2CutScene()
    {
        Cutscenes[2].SetActive(true);
        yield return new WaitForSeconds(4);
        StartCoroutine(FadeToBlack(1));
        yield return new WaitForSeconds(1);
        Cutscenes[2].SetActive(false);
        GameplayScriptHandler.gsh.CarControls.SetActive(true);
    }
    IEnumerator Level5CutScene()
    {
        Cutscenes[5].SetActive(true);
        yield return new WaitForSeconds(5);
        StartCoroutine(FadeToBlack(1));
        yield return new WaitForSeconds(1);
        Cutscenes[5].SetActive(false);
        GameplayScriptHandler.gsh.CarControls.SetActive(true);
    }
    IEnumerator Level6CutScene()
    {
        Cutscenes[6].SetActive(true);
        yield return new WaitForSeconds(3);
        StartCoroutine(FadeToBlack(1));
        yield return new WaitForSeconds(3);
        Cutscenes[6].SetActive(false);
        GameplayScriptHandler.gsh.CarControls.SetActive(true);
    }
    /// <summary>
    /// With the 0, 0 passed by CutSceneManager, both waits are zero-second waits, so the cutscene
    /// is hidden again almost at once.
    /// </summary>
    IEnumerator LevelCutScene(float initialDelayTime, float secondaryDelayTime, int lvlNo)
    {

        Cutscenes[lvlNo].SetActive(true);
        yield return new WaitForSeconds(initialDelayTime);
        yield return new WaitForSeconds(secondaryDelayTime);
        Cutscenes[lvlNo].SetActive(false);
        GameplayScriptHandler.gsh.CarControls.SetActive(true);
    }
	/// <summary>
	/// A val of 1 shows the screen and plays FadeIn, then after one second restarts itself with -1.
	/// Any other value only plays FadeOut, and the screen object stays active.
	/// </summary>
	IEnumerator FadeToBlack(int val)
	{
		if (val == 1)
		{
			FadeToBlackScreen.SetActive(true);
			FadeAnimator.Play("FadeIn");
			yield return new WaitForSeconds(1);
			StartCoroutine(FadeToBlack(-1));
		} else
		{
			FadeAnimator.Play("FadeOut");
		}
		yield return null;
	}
}
