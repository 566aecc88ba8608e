/*
 * Fades the global AudioListener volume between silence and the saved master volume. Awake applies
 * the saved level at once, and each fade runs as a coroutine driven by smoothDeltaTime. Once any
 * fade-out starts, a running fade-in stops, and later fade-ins exit without touching the volume.
 */
using UnityEngine;
using System.Collections;
using AgentDestruct;

public class AudioMasterFadeScript : MonoBehaviour
{
    private float start;
    private float end;
    /// <summary>
    /// Nothing in this class clears it, so it stays set after the fade-out that set it.
    /// </summary>
    private bool FadeOutInProgress = false;

    public AudioListener MasterListener;

    void Awake()
    {
        AudioListener.volume = MasterVolume01();
    }

    // SaveService master volume is 1-10; the listener consumes 0-1.
    private static float MasterVolume01()
    {
        // For example, a saved 7 gives 0.7, and anything from 10 up gives 1.
        return Mathf.Clamp01(SaveService.MasterVolume * 0.1f);
    }

    public void FadeInAllAudio(float timer)
    {
        StartCoroutine(FadeInAllAudioRoutine(timer));
    }

    private IEnumerator FadeInAllAudioRoutine(float timer)
    {
        start = 0;
        end = MasterVolume01();

        float i = 0.0f;
        // For example, a timer of 2 gives a step of 0.5 per second, so the fade takes about two
        // seconds.
        float step = (1.0f / timer);
        while (i <= 1.0f && !FadeOutInProgress)
        {
            i += step * Time.smoothDeltaTime;
            AudioListener.volume = Mathf.Lerp(start, end, i);
            yield return null;
        }
    }

    public void FadeOutAllAudio(float timer)
    {
        StartCoroutine(FadeOutAllAudioRoutine(timer));
    }

    private IEnumerator FadeOutAllAudioRoutine(float timer)
    {
        FadeOutInProgress = true;
        start = MasterVolume01();
        end = 0;

        float i = 0.0f;
        float step = (1.0f / timer);
        while (i <= 1.0f)
        {
            i += step * Time.smoothDeltaTime;
            AudioListener.volume = Mathf.Lerp(start, end, i);
            yield return null;
        }
    }
}
