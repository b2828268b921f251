/*
 * Saves the clicked level through MyPlayerPrefsHandler, then loads scene 1. UnlockAllLevels hides
 * the first child of every entry in _levels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelectionHandler : MonoBehaviour
{

    [Header("/**********  Link Your All Levels Here  **********/")]
    public Transform[] _levels;

    void UnlockAllLevels()
    {
        for(int i = 0; i < _levels.Length; i++)
        {
            _levels[i].GetChild(0).gameObject.SetActive(false);
        }
    }
    public void OnLevelClicked(int currentLevel)
    {
        MyPlayerPrefsHandler.Instance.SetCurrentLevel(currentLevel);
        SceneManager.LoadSceneAsync(1);
    }
}
