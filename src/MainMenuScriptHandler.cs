/*
 * Restores normal time, stores the chosen level, then loads the scene at build index 1.
 */
using UnityEngine;

public class MainMenuScriptHandler : MonoBehaviour
{
    public void LoadLevel(int num)
    {
        Time.timeScale = 1;
        PlayerPrefs.SetInt("currentLevel", num);
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }
}
