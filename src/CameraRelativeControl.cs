using UnityEngine;

/// <summary>
/// The player's hold on the station Player. Death ends the control, so the body no longer moves;
/// the beam-out also takes the body out of play, so no trigger or hit reaches it any more.
/// </summary>
public class CameraRelativeControl : MonoBehaviour
{
	public void PlayerHasDied () {
		SwipeDetectorScript control = GetComponent<SwipeDetectorScript> ();
		if (control != null)
			control.enabled = false;
	}

	public void PlayerBeamOut () {
		PlayerHasDied ();
		CharacterController body = GetComponent<CharacterController> ();
		if (body != null)
			body.enabled = false;
	}
}
