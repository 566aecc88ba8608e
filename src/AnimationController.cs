using UnityEngine;

/// <summary>
/// The agent's animation states on the station Player. The model stays hidden until the launch,
/// then shows and runs; a hit plays the shocked reaction for as long as the shield lasts; death
/// plays the death clip; the beam-out hides the model while the teleport fade takes the body.
/// </summary>
public class AnimationController : MonoBehaviour
{
	public Animation PlayerAnimation;
	public string RunAnimation = "Run";
	public string ShockedAnimation = "Shocked";
	public string DeathAnimation = "Death";
	// Matches the 1.5 s shield that follows a hit.
	public float ShockedTime = 1.5f;
	bool IsDead;

	void Awake () {
		if (PlayerAnimation == null)
			PlayerAnimation = GetComponentInChildren<Animation> ();
		ShowModel (false);
	}

	public void ActivatePlayer () {
		ShowModel (true);
		Play (RunAnimation);
	}

	public void PlayerIsShocked () {
		Play (ShockedAnimation);
		Invoke ("ResumeRunning", ShockedTime);
	}

	public void PlayerDeath () {
		IsDead = true;
		CancelInvoke ("ResumeRunning");
		Play (DeathAnimation);
	}

	public void DeactivatePlayer () {
		CancelInvoke ("ResumeRunning");
		if (PlayerAnimation != null)
			PlayerAnimation.Stop ();
		ShowModel (false);
	}

	void ResumeRunning () {
		if (!IsDead)
			Play (RunAnimation);
	}

	void Play (string clipName) {
		if (PlayerAnimation != null)
			PlayerAnimation.Play (clipName);
	}

	// The player's own renderer belongs to the teleport fade, so only the model's are switched.
	void ShowModel (bool show) {
		if (PlayerAnimation == null)
			return;
		foreach (Renderer part in PlayerAnimation.GetComponentsInChildren<Renderer> (true)) {
			if (part.gameObject != gameObject)
				part.enabled = show;
		}
	}
}
