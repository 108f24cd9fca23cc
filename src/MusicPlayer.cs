/*
 * Keeps one background music source alive across scene loads and fades between tracks. Awake makes
 * the first instance the singleton and destroys any later copy. FadeTo stores a target clip and
 * starts a fade-out. Each Update then lowers the volume toward 0, swaps to the target clip and
 * raises the volume toward 1.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour
{
    public static MusicPlayer Instance { get; private set; }

    public bool IsMuted
    {
        get { return audioSource.mute; }
        set { audioSource.mute = value; }
    }

    enum FadeStates
    {
        None, FadeOut, FadeIn
    }

    private AudioSource audioSource;
    private FadeStates FadeState = FadeStates.None;
    private AudioClip targetClip;
    private float maxVolume, startVolume;
    private float timer;

    public float FadeDuration;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        CheckInstance();
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        InitAudioSource();
    }

    void CheckInstance()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        Fade();
    }

    void InitAudioSource()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.loop = true;
        audioSource.playOnAwake = false;
        if (IsMuted)
        {
            audioSource.mute = true;
        }

        PlayMusic();
    }

    public void PlayMusic()
    {
        if (!IsMuted)
        {
            audioSource.Play();
        }
    }

    public void PlayMusic(AudioClip clip)
    {
        // Asking for the clip that is already set does not restart it.
        if (!IsMuted && clip != null && clip != audioSource.clip)
        {
            audioSource.clip = clip;
            audioSource.Play();
        }
    }

    public void FadeTo(AudioClip clip)
    {
        if (clip != null)
        {
            targetClip = clip;
            FadeOut();
        }
    }

    bool LerpVolumeTo(float targetVolume)
    {
        // timer runs from 0 to 1 over FadeDuration seconds. With FadeDuration 2 and 0.02 s frames,
        // it grows by 0.01 each frame.
        timer += Time.deltaTime / FadeDuration;
        audioSource.volume = Mathf.Lerp(startVolume, targetVolume, timer);
        // Lerp clamps timer at 1, so the volume then equals the target exactly. That ends the
        // phase and resets timer for the next one.
        if (audioSource.volume == targetVolume)
        {
            timer = 0f;
            return false;
        }
        return true;
    }

    void Fade()
    {
        if (FadeState == FadeStates.FadeOut)
        {
            bool isFading = LerpVolumeTo(0f);
            if (!isFading)
            {
                FadeIn();
            }
        }
        else if (FadeState == FadeStates.FadeIn)
        {
            bool isFading = LerpVolumeTo(1f);
            if (!isFading)
            {
                FadeState = FadeStates.None;
            }
        }
    }

    void FadeOut()
    {
        startVolume = audioSource.volume;
        timer = 0f;
        FadeState = FadeStates.FadeOut;
    }

    void FadeIn()
    {
        // After the fade-out the volume is 0, so startVolume is 0 and the new clip rises from
        // silence.
        startVolume = audioSource.volume;
        audioSource.clip = targetClip;
        audioSource.Play();
        FadeState = FadeStates.FadeIn;
    }
}
