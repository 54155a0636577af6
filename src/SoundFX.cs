/*
 * Plays audio clips through the shared SoundManager, and can play one clip as soon as the object
 * starts.
 */
using UnityEngine;

public class SoundFX : MonoBehaviour
{
    SoundManager soundManager;
    public bool playOnStart;
    public AudioClip soundStart;
        

    void Start()
    {
        if (playOnStart)
        {
            PlaySingle(soundStart);
        }
        
    }

    public void PlaySingle(AudioClip clip)
    {
        // The singleton is looked up at call time, so a SoundManager must exist by then.
        soundManager = SoundManager.instance;
        soundManager.PlaySingle(clip);
    }
}
