/*
 * Plays the self-destruct voice alerts on a non-positional AudioSource: after a one-second pause,
 * two passes of SelfDestructActivated followed by Evacuate twice 3 seconds apart, with a gap of
 * Evacuate's length plus one second between passes. StopAlertWarnings ends the sequence and any
 * sound playing.
 */
using UnityEngine;
using System.Collections;
using AgentDestruct;

public class SelfDestructVoicePlayerScript : MonoBehaviour {
	public AudioClip SelfDestructActivated;
	public AudioClip Evacuate;
	private AudioSource audioSource;

	void Awake () {
		audioSource = GetComponent<AudioSource> ();
		UnityCompat.MakeNonPositional (audioSource);
	}

	public void PlayAlertWarnings () {
		StartCoroutine (PlayAlertWarningsRoutine ());
	}

	public void StopAlertWarnings () {
		StopAllCoroutines ();
		if (audioSource != null)
			audioSource.Stop ();
	}

	IEnumerator PlayAlertWarningsRoutine () {
		audioSource.volume = 1f;
		yield return new WaitForSeconds (1f);
		for (int pass = 0; pass < 2; pass++) {
			audioSource.PlayOneShot (SelfDestructActivated);
			yield return new WaitForSeconds (5f);
			audioSource.PlayOneShot (Evacuate);
			yield return new WaitForSeconds (3f);
			audioSource.PlayOneShot (Evacuate);
			if (pass == 0)
				yield return new WaitForSeconds ((Evacuate != null ? Evacuate.length : 0f) + 1f);
		}
	}
}
