/*
 * Starts the high scores screen silent, then fades all audio in over two seconds.
 */
using UnityEngine;

public class HighScoresMCPScript : MonoBehaviour
{
    public AudioMasterFadeScript AudioMasterFadeScript;

    private void Awake()
    {
        AudioListener.volume = 0;

        AudioMasterFadeScript.FadeInAllAudio(2.0f);
    }
}
