/*
 * Holds one global mute flag, and setting SoundMuted pauses or resumes all audio through
 * AudioListener.pause.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private static bool soundMuted = false;

    public static bool SoundMuted
    {
        get { return soundMuted; }
        set { soundMuted = value; MuteUnmute(); }
    }

    private static void MuteUnmute()
    {
        AudioListener.pause = soundMuted;
    }
}
