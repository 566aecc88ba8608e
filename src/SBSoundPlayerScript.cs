/*
 * Plays one-shot ship and drone sound effects through this object's AudioSource; PlayShot skips
 * the call when the source or the clip is missing.
 */
using UnityEngine;

public class SBSoundPlayerScript : MonoBehaviour
{

    public AudioClip PlayerShipFire;
    public AudioClip PlayerShipExplosion;
    public AudioClip CircDroneFires;
    public AudioClip PlayerShieldActivated;
    public AudioClip PlayerShieldDown;

    /// <summary>
    /// Counts shield activations; it only ever goes from 0 to 1.
    /// </summary>
    int ShieldCallCount;

    AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void PlayShot(AudioClip clip)
    {
        if (audioSource && clip)
        {
            audioSource.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// The pitch change affects every shot played on this source afterwards.
    /// </summary>
    public void PlayHalfPitch()
    {
        if (audioSource)
        {
            audioSource.pitch = 0.5f;
        }
    }

    public void PlayFullPitch()
    {
        if (audioSource)
        {
            audioSource.pitch = 1.0f;
        }
    }

    public void PlayPlayerShieldActivated()
    {
        // The first call plays the activation clip; every later call plays the shield-down clip
        // instead.
        if (ShieldCallCount == 0)
        {
            PlayShot(PlayerShieldActivated);
            ShieldCallCount++;
        }
        else if (ShieldCallCount > 0)
        {
            PlayShot(PlayerShieldDown);
        }
    }

    public void PlayPlayerShieldDown()
    {
        PlayShot(PlayerShieldDown);
    }

    public void PlayPlayerShipFire()
    {
        PlayShot(PlayerShipFire);
    }

    public void PlayPlayerShipExplosion()
    {
        PlayShot(PlayerShipExplosion);
    }

    public void PlayCircDroneFiresSound()
    {
        PlayShot(CircDroneFires);
    }
}
