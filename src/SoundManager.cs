/*
 * Provides a persistent sound player: the first instance becomes _instance and survives scene
 * loads. Menu and gameplay music loop on mAudioSource, the AudioSource on this object. Clicks,
 * dialog sounds and level results play on the separately assigned audioSource. Each play method
 * re-enables its source first, because Level_Complete and Level_Fail disable mAudioSource to stop
 * the music.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    public enum soundType
    {
        MM = 1,
        GP = 2,
        Button = 3,
        Open = 4,
        Close =5,
        Complete =6,
        Fail = 7
    }

    public AudioSource audioSource;
    public AudioClip MM;
    public AudioClip GP;
    public AudioClip Button;
    public AudioClip DialogueOpen;
    public AudioClip DialogueClosed;
    public AudioClip LevelComplete;
    public AudioClip LevelFailed;


    public static SoundManager _instance;

    public AudioSource mAudioSource;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
            Debug.Log("Name: " + this.gameObject);
        }
        // This runs on every copy, including duplicates that are not stored in _instance.
        mAudioSource = GetComponent<AudioSource>();
        
    }
    public void PlayMainMenu()
    {
        mAudioSource.enabled = true;
        mAudioSource.clip = MM;
        mAudioSource.loop = true;
        mAudioSource.Play();
    }
    public void PlayGamePlay()
    {
        mAudioSource.enabled = true;
        mAudioSource.clip = GP;
        mAudioSource.loop = true;
        mAudioSource.Play();
    }
    public void Play_Button_Clicked()
    {
        // Assigning the clip and calling Play restarts the source, which cuts off any clip still
        // playing on it.
        audioSource.enabled = true;
        audioSource.clip = Button;
        audioSource.Play();
    }

    public void Play_Dialoug_Open()
    {
        audioSource.enabled = true;
        audioSource.clip = DialogueOpen;
        audioSource.Play();
    }

    public void Play_Dialogue_Close()
    {
        audioSource.enabled = true;
        audioSource.clip = DialogueClosed;
        audioSource.Play();
    }

    public void Play_Level_Complete()
    {
        audioSource.enabled = true;
        audioSource.clip = LevelComplete;
        audioSource.Play();
    }

    public void Play_Level_Fail()
    {
        audioSource.enabled = true;
        audioSource.clip = LevelFailed;
        audioSource.Play();
    }

}
