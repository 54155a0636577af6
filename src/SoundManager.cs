/*
 * Keeps one persistent audio manager, with separate effect and music sources, that other scripts
 * reach through the static instance.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;

    public AudioSource sfxSource;
    public AudioSource bgmSource;

    void Awake()
    {
        // The first instance keeps the slot; any later copy destroys its own object.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void PlaySingle(AudioClip clip)
    {
        sfxSource.clip = clip;
        sfxSource.Play();
    }

    /// <summary>
    /// Flips the current mute state, so repeated calls toggle it.
    /// </summary>
    public void MuteBGM()
    {
        bgmSource.mute = !bgmSource.mute;
    }

    public void MuteSFX()
    {
        sfxSource.mute = !sfxSource.mute;
    }
}
