/*
 * Plays the level's four music clips on one AudioSource and handles volume fades. Start silences
 * the source and fades it in over 4 s, while FadeOutAudio fades the global AudioListener volume
 * instead. OnAudioFilterRead boosts every sample by musicGain.
 */
using UnityEngine;
using System.Collections;

public class SB01MusicPlayerScript : MonoBehaviour
{

    public AudioClip IntroTheme;
    public AudioClip MainTheme;
    public AudioClip DeathTheme;
    public AudioClip VictoryTheme;
    float start;
    float end;
    int RandomNumber;

    AudioSource audioSource;

    // Sample-level gain for the music source, clamped to the valid range.
    [SerializeField] float musicGain = 1.25f;

    /// <summary>
    /// Unity calls this on the audio thread for each buffer of this object's audio; samples are
    /// scaled and clamped to -1..1, e.g. 0.9 × 1.25 = 1.125 becomes 1.
    /// </summary>
    void OnAudioFilterRead(float[] data, int channels)
    {
        float gain = musicGain;
        // A gain of 1 would leave samples unchanged, so the loop is skipped.
        if (Mathf.Approximately(gain, 1f))
        {
            return;
        }
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = Mathf.Clamp(data[i] * gain, -1f, 1f);
        }
    }

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        AgentDestruct.UnityCompat.MakeNonPositional(audioSource);
    }

    void Start()
    {
        audioSource.volume = 0.0f;
        FadeInAudio(4.0f);
    }

    public void FadeInAudio(float timer)
    {
        StartCoroutine(FadeInAudioRoutine(timer));
    }

    IEnumerator FadeInAudioRoutine(float timer)
    {
        // Its own bounds, so a fade-out started meanwhile can't redirect this fade.
        float start = 0;
        float end = 1;
        float i = 0.0f;
        // i grows by deltaTime/timer each frame, so the loop lasts about timer seconds; Lerp
        // clamps i, so the last frame sets exactly end.
        float step = 1.0f / timer;

        while (i <= 1.0f)
        {
            i += step * Time.deltaTime;
            audioSource.volume = Mathf.Lerp(start, end, i);
            yield return null;
        }
    }

    public void FadeOutAudio(float timer)
    {
        StartCoroutine(FadeOutAudioRoutine(timer));
    }

    IEnumerator FadeOutAudioRoutine(float timer)
    {
        // Fade the listener from the player's master volume to silence.
        start = AgentDestruct.SaveService.MasterVolume * 0.1f;
        end = 0.0f;
        float i = 0.0f;
        float step = 1.0f / timer;

        while (i <= 1.0f)
        {
            i += step * Time.deltaTime;
            // Sets the listener, so every sound in the scene fades, not just this source.
            AudioListener.volume = Mathf.Lerp(start, end, i);
            yield return null;
        }
    }

    public void PlayIntroTheme()
    {
        audioSource.Stop();
        audioSource.clip = IntroTheme;
        audioSource.Play();
        // Setting loop after Play still applies to the clip already playing.
        audioSource.loop = true;
    }

    public void PlayMainTheme()
    {
        audioSource.Stop();
        audioSource.clip = MainTheme;
        audioSource.Play();
        audioSource.loop = true;
    }

    public void PlayDeathTheme()
    {
        audioSource.Stop();
        // PlayOneShot ignores the source's clip and loop setting; nothing plays if no death clip
        // is assigned.
        if (DeathTheme)
        {
            audioSource.PlayOneShot(DeathTheme);
        }
    }

    public void PlayVictoryTheme()
    {
        audioSource.Stop();
        audioSource.clip = VictoryTheme;
        // The victory clip plays once and stops.
        audioSource.loop = false;
        audioSource.Play();
    }

    public void StopPlayBack()
    {
        audioSource.Stop();
    }

    public void PlayHalfPitch()
    {
        audioSource.pitch = 0.5f;
    }

    public void PlayFullPitch()
    {
        audioSource.pitch = 1.0f;
    }

    public void PausePlayBack()
    {
        audioSource.Pause();
    }

    public void UnPausePlayBack()
    {
        audioSource.UnPause();
    }
}
