/*
 * Plays menu button clicks as one-shot sounds on the object's AudioSource, so rapid presses
 * overlap instead of cutting each other off.
 */
using UnityEngine;

public class MainMenuSoundPlayerScript : MonoBehaviour
{
    public AudioClip ButtonPress01;
    public AudioClip ButtonPress02;
    public AudioClip ButtonPress03;
    private AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void PlayClip(AudioClip clip)
    {
        // Looks the source up again if Awake found none, and stays silent rather than failing when
        // it is still absent.
        if (audioSource == null)
            audioSource = GetComponent<AudioSource>();
        if (audioSource != null)
            audioSource.PlayOneShot(clip);
    }

    public void PlayButtonPress01Sound()
    {
        PlayClip(ButtonPress01);
    }

    public void PlayButtonPress02Sound()
    {
        PlayClip(ButtonPress02);
    }

    public void PlayButtonPress03Sound()
    {
        PlayClip(ButtonPress03);
    }
}
