/*
 * Hides its GameObject on Awake once the unlocked count reaches levelNo.
 */
using UnityEngine;

public class LevelSelectionLockHandler : MonoBehaviour
{
    [Header("/**********  Level No  **********/")]
    public int levelNo;

    private void Awake()
    {
        if (MyPlayerPrefsHandler.Instance.GetUnlockedLevels() >= levelNo)
        {
            this.gameObject.SetActive(false);
        }
    }
}
