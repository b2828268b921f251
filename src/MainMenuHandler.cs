/*
 * Handles main menu actions: it shows the loading panel and loads scene 1, shows an ad with the
 * exit dialog, or quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuHandler : MonoBehaviour
{
    public Transform _loading;
    public Transform _exitDialog;

    public void PlayGame()
    {
        _loading.gameObject.SetActive(true);
        SceneManager.LoadSceneAsync(1);
    }

    public void ExitClicked()
    {
        CrossSquareAdsUtils.ShowAd();
        _exitDialog.gameObject.SetActive(true);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
