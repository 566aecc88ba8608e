/*
 * Moves a CharacterController from directional input and turns it to face the way it actually
 * moves. Input stays off from Start until TurnOnTouchDetection or a finished ShieldOn. While it is
 * off, the last MovementToSend is reused each frame, and StopMovement, TurnOffTouchDetection and
 * PlayerHasDied zero it.
 */
using UnityEngine;
using System.Collections;
using AgentDestruct;

public class SwipeDetectorScript : MonoBehaviour {
	public GameObject LeadingFocusObject;
	public Transform PlayerTransform;
	public float FocusOffSetX1 = 4f;
	public float FocusOffSetX2 = 4f;
	public float FocusOffSetZ1 = 4f;
	public float FocusOffSetZ2 = 3f;
	public TeleportFadeScript TeleportFadeScript;
	float Range1Min = 10f;
	float Range1Max = 0.2f;
	float Range2Min = 0.1f;
	float Range2Max = 0.5f;
	float OldRange;
	float NewRange;
	float NewValue;
	float SpeedMultiplier = 10f;
	int TouchActive = 1;
	Transform thisTransform;
	CharacterController character;
	Vector3 MovementToSend;

	public void FadeOut () {
		TeleportFadeScript.BeginFadeOut ();
	}

	public void ShieldOn () {
		StartCoroutine (ShieldOnRoutine ());
	}

	IEnumerator ShieldOnRoutine () {
		TouchActive = 0;
		MovementToSend = new Vector3 (0f, 0f, 0f);
		TeleportFadeScript.ActivateShield ();
		yield return new WaitForSeconds (1.5f);
		TouchActive = 1;
	}

	void Start () {
		TouchActive = 0;
		thisTransform = GetComponent<Transform> ();
		character = GetComponent<CharacterController> ();
		OldRange = Range1Max - Range1Min;
		NewRange = Range2Max - Range2Min;
	}

	void Update () {
		if (TouchActive == 1) {
			Vector2 Direction = GameInput.MoveDirection8;
			float MoveSpeed = 0f;
			if (Direction.x != 0f || Direction.y != 0f) {
				InputSettings Settings = InputSettings.Instance;
				// Stronger input gives a swipe time closer to stationFastSwipeTime, which
				// ConvertRanges then maps to a speed.
				float SwipeTime = Mathf.Lerp (Settings.stationSlowSwipeTime, Settings.stationFastSwipeTime, GameInput.MoveMagnitude01);
				MoveSpeed = ConvertRanges (SwipeTime);
			}
			// Input x drives world z and input y drives negative world x.
			MovementToSend [2] = Direction.x * MoveSpeed;
			MovementToSend [0] = -Direction.y * MoveSpeed;
		}
		// A fixed downward push is applied every frame, even while input is off.
		MovementToSend [1] = -0.8f;
		// Syncing first lets the controller see any movement of its parent before it moves.
		if (thisTransform.parent != null)
			Physics.SyncTransforms ();
		character.Move (MovementToSend * Time.deltaTime * SpeedMultiplier);
		Vector3 Heading = character.velocity;
		Heading.y = 0f;
		if (Heading.magnitude > 0.1f)
			thisTransform.forward = Heading.normalized;
	}

	public void StopMovement () {
		MovementToSend = new Vector3 (0f, 0f, 0f);
	}

	public void PlayerHasDied () {
		if (LeadingFocusObject != null) {
			Vector3 FocusPosition = LeadingFocusObject.transform.localPosition;
			FocusPosition.z = 0f;
			LeadingFocusObject.transform.localPosition = FocusPosition;
		}
		StopMovement ();
		TouchActive = 0;
	}

	public void TurnOnTouchDetection () {
		TouchActive = 1;
	}

	public void TurnOffTouchDetection () {
		TouchActive = 0;
		StopMovement ();
	}

	/// <summary>
	/// Linear map with a negative source span: OldRange is -9.8 and NewRange is 0.4, so smaller
	/// times give larger speeds. An input of 0.5 gives about 0.49, and any value above 1 is treated
	/// as 0.9, giving about 0.47.
	/// </summary>
	float ConvertRanges (float NumToConvert) {
		if (NumToConvert > 1f)
			NumToConvert = 0.9f;
		NewValue = (((NumToConvert - Range1Min) * NewRange) / OldRange) + Range2Min;
		return NewValue;
	}
}
