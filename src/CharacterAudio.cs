/*
 * Plays sounds on two AudioSources of one object. The first takes weighted clips, and a new clip
 * interrupts only a lower-weighted one. The second plays unweighted clips or overlapping
 * one-shots. Start fetches both sources, so the play methods need it to have run.
 */
using UnityEngine;

public class CharacterAudio : MonoBehaviour
{
    AudioSource primarySound, secondarySound;
    /// <summary>
    /// Weight of the primary clip, set only when a clip starts there.
    /// </summary>
    int primaryCurrentWeight;

    void Start()
    {
        Init();
    }

    void Init()
    {
        GetAudioSources();
    }

    void GetAudioSources()
    {
        AudioSource[] sources = GetComponents<AudioSource>();
        if (sources.Length < 2)
            Debug.LogError("GameObject needs two audio sources");

        primarySound = sources[0];
        secondarySound = sources[1];
    }

    public void PlayPrimary(AudioClip audioClip, int weight, bool loop = false)
    {
        // Requesting the clip that is already playing does nothing, and its weight is left as it
        // was.
        if (primarySound.clip != audioClip || !primarySound.isPlaying)
        {
            // When the source is idle any clip plays. While one is playing, a different clip needs
            // a strictly greater weight: 3 interrupts weight 2, but 2 does not.
            if (!primarySound.isPlaying)
            {
                PlayClip(audioClip, loop);
                primaryCurrentWeight = weight;
            }
            else if (weight > primaryCurrentWeight)
            {
                PlayClip(audioClip, loop);
                primaryCurrentWeight = weight;
            }
        }
    }

    public void PlaySecondary(AudioClip audioClip, bool loop = false)
    {
        secondarySound.clip = audioClip;
        secondarySound.loop = loop;
        secondarySound.Play();
    }

    public void PlayOnce(AudioClip audioClip)
    {
        // PlayOneShot leaves secondarySound.clip unchanged, so Stop cannot find a clip played this
        // way.
        secondarySound.PlayOneShot(audioClip);
    }

    public void Stop(AudioClip audioClip)
    {
        if (primarySound.clip == audioClip)
        {
            primarySound.Stop();
            primarySound.clip = null;
        }
        else if (secondarySound.clip == audioClip)
        {
            secondarySound.Stop();
            secondarySound.clip = null;
        }
    }

    void PlayClip(AudioClip audioClip, bool loop)
    {
        primarySound.clip = audioClip;
        primarySound.loop = loop;
        primarySound.Play();
    }
}
