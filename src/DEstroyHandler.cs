/*
 * Keeps the first instance's GameObject alive across scene loads and stores it in _instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DEstroyHandler : MonoBehaviour
{
    public static DEstroyHandler _instance;

    void Start()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }
    void Update()
    {

    }
}
