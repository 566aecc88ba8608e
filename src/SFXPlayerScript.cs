/*
 * Plays the three assigned clips as one-shots through the AudioSource on this object, so clips can
 * overlap; pitch is set separately.
 */
using UnityEngine;

// Plays the player ship's fire and explosion sounds and the drone fire sound.
public class SFXPlayerScript : MonoBehaviour
{
    public AudioClip PlayerShipFire;
    public AudioClip PlayerShipExplosion;
    public AudioClip CircDroneFires;

    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// The pitch stays as set for every later clip on this source until the other pitch method
    /// runs.
    /// </summary>
    public void PlayHalfPitch()
    {
        audioSource.pitch = 0.5f;
    }

    public void PlayFullPitch()
    {
        audioSource.pitch = 1f;
    }

    public void PlayPlayerShipFire()
    {
        audioSource.PlayOneShot(PlayerShipFire);
    }

    public void PlayPlayerShipExplosion()
    {
        audioSource.PlayOneShot(PlayerShipExplosion);
    }

    public void PlayCircDroneFiresSound()
    {
        audioSource.PlayOneShot(CircDroneFires);
    }
}
