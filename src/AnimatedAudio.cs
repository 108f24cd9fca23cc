/*
 * Plays a given AudioClip on this object's AudioSource unless Disabled is set, in which case it
 * neither fetches the source nor plays. Disabled is read once in Start when the source is fetched.
 */
using UnityEngine;

public class AnimatedAudio : MonoBehaviour
{
    public bool Disabled;

    public bool IsMuted { get; private set; }

    AudioSource audioSource;

    void Start()
    {
        GetAudioSource();
    }

    void GetAudioSource()
    {
        if (!Disabled)
            audioSource = GetComponent<AudioSource>();
    }

    public void Play(AudioClip clip)
    {
        if (!Disabled)
        {
            // A null clip is logged as an error instead of being played.
            if (clip != null)
            {
                audioSource.clip = clip;
                audioSource.Play();
            }
            else
                Debug.LogError("AudioClip on " + gameObject.name + " not found");
        }       
    }
}
