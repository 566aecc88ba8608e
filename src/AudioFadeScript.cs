/*
 * Fades a sibling AudioSource's volume over a given number of seconds. It uses unscaled time, so
 * the fade keeps running when Time.timeScale is zero. Mode 1 fades from 1 to 0, and mode 2 fades
 * from 0 to 1.
 */
using UnityEngine;
using System.Collections;
using AgentDestruct;

public class AudioFadeScript : MonoBehaviour
{
    public int FadeMode = 0;
    private float start;
    private float end;
    public float fadeTime = 4f;

    private AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        UnityCompat.MakeNonPositional(audioSource);
    }

    public void FadeAudio(float timer, int Incoming)
    {
        StartCoroutine(FadeAudioRoutine(timer, Incoming));
    }

    private IEnumerator FadeAudioRoutine(float timer, int Incoming)
    {
        FadeMode = Incoming;

        // Any other mode keeps the previous start and end values, which are both 0 at first.
        if (FadeMode == 1)
        {
            start = 1;
            end = 0;
        }
        else if (FadeMode == 2)
        {
            start = 0;
            end = 1;
        }

        float i = 0.0f;
        float step = (1.0f / timer);
        while (i <= 1.0f)
        {
            i += step * Time.unscaledDeltaTime;
            if (audioSource != null) audioSource.volume = Mathf.Lerp(start, end, i);
            yield return null;
        }
    }
}
