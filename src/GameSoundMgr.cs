/*
 * Plays background music and one-shot effects from one persistent object, created from the
 * SoundMgr prefab in Resources on first use of Instance. Music fades in and out with iTween, and
 * effects play on audioSrc at the shared volume.
 */
using UnityEngine;
using System.Collections;

public class GameSoundMgr : MonoBehaviour
{
    public AudioClip music;
    public AudioSource bgMusic;
    public AudioSource audioSrc;

    public AudioClip btnClip;
    public AudioClip dieClip;
    public AudioClip endClip;

    public AudioClip jumpClip;

    [Range(0, 1)]
    public float volume = 1;

    public static GameSoundMgr instance;

    /// <summary>
    /// Instantiates the prefab lazily and marks it DontDestroyOnLoad, so one manager survives scene
    /// loads; an instance that is already set is returned as it is.
    /// </summary>
    public static GameSoundMgr Instance
    {
        get
        {
            if(instance == null)
            {
                GameObject soundObj = Instantiate(Resources.Load("SoundMgr")) as GameObject;
                instance = soundObj.GetComponent<GameSoundMgr>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }

    }

    public void PlayBGSound()
    {
        if(!bgMusic.isPlaying)
        {
            bgMusic.clip = music;
            bgMusic.volume = 0f;
            bgMusic.Play();
            iTween.AudioTo(bgMusic.gameObject, iTween.Hash("volume", volume, "time", 0.5f, "delay", 0.2f));
        }
    }

    public void StopBGSound()
    {
        // The coroutine stops playback after 0.45 s, just before the 0.5 s fade ends, so a later
        // PlayBGSound passes its isPlaying check and fades in again.
        iTween.AudioTo(bgMusic.gameObject, iTween.Hash("volume", 0, "time", 0.5f));
        StartCoroutine(stopBGSound());
    }

    IEnumerator stopBGSound()
    {
        yield return new WaitForSeconds(0.45f);
        bgMusic.Stop();
        bgMusic.clip = null;
    }

    void PlaySound(AudioClip clip)
    {
        // PlayOneShot lets effects overlap on one source instead of cutting each other off.
        audioSrc.PlayOneShot(clip, volume);
    }

    public void PlayBtnSound()
    {
        PlaySound(btnClip);
    }

    public void PlayDieSound()
    {
        PlaySound(dieClip);
    }

    public void PlayFinishSound()
    {
        PlaySound(endClip);
    }

    public void PlayJumpSound()
    {
        PlaySound(jumpClip);
    }

}
