/*
 * Turns a turret toward the player and, at a fixed interval, fires a missile with a sound whenever
 * the player is within FiringDistance. SetConnectionToPlayer waits a random delay of up to 10
 * seconds, drawn in Start, and then starts the retargeting cycle and the firing timer. Every
 * TargetingInterval, BeginTargetTracking re-aims at the player's current position.
 */
using UnityEngine;
using System.Collections;
using AgentDestruct;

public class Turret01Script : MonoBehaviour {
	public GameObject Player;
	public GameObject BulletGenerationPoint;
	Transform PlayerTransform;
	public float FiringDistance = 16f;
	public CentralControllerScript CentralControllerScript;
	public float TargetingInterval = 2.0f;
	public float RotationIncrementPerCall = 0.02f;
	public float TimeBetweenFiring = 90f;
	float RandomStartTime;
	float SLERPPOS;
	Quaternion RotationDifference;
	float RobotYPos;
	Vector3 PlayerLocationModded;
	Transform ThisTransform;
	private FixedStepper rotateStepper;
	private bool Rotating;

	void Awake () {
		ThisTransform = transform;
	}
	
	void Start () {
		RobotYPos = transform.position.y;
		RandomStartTime = Random.Range(0f,10f);
	}
	
	public void SetConnectionToPlayer (GameObject Player) {
		StartCoroutine (SetConnectionToPlayerRoutine (Player));
	}
	
	IEnumerator SetConnectionToPlayerRoutine (GameObject Player) {
		this.Player = Player;
		PlayerTransform = Player.transform;
		yield return new WaitForSeconds (RandomStartTime);
		BeginTargetTracking();
		InvokeRepeating("FireWeapon", TimeBetweenFiring, TimeBetweenFiring);
	}
	
	public void SetCentralControllerConnection (CentralControllerScript Incoming) {
		CentralControllerScript = Incoming;
	}
	
	void BeginTargetTracking () {		
		PlayerLocationModded = PlayerTransform.position;
		// The aim height is fixed at 1.23 below the turret's starting height rather than taken
		// from the player.
		PlayerLocationModded [1] = (RobotYPos - 1.23f);
		RotationDifference = (Quaternion.LookRotation(PlayerLocationModded - transform.position));
		rotateStepper = new FixedStepper(0.1f);
		Rotating = true;
		Invoke ("TargetAgain",TargetingInterval);
	}
	
	void TargetAgain () {
		Rotating = false;
		BeginTargetTracking();
	}
	
	void FireWeapon () {
		if (Vector3.Distance(PlayerTransform.position, transform.position) < FiringDistance) {
			CentralControllerScript.CreateAASoundPlayer(transform.position, transform.rotation, 5);
			CentralControllerScript.CreateIndoorMissle((BulletGenerationPoint != null ? BulletGenerationPoint.transform : transform).position, transform.rotation, 1);
		}
	}
	
	/// <summary>
	/// RotateToFacePlayer runs once for each step count returned by Advance this frame.
	/// </summary>
	void Update () {
		if (Rotating)
			for (int rotateSteps = rotateStepper.Advance (Time.deltaTime); rotateSteps > 0; rotateSteps--)
				RotateToFacePlayer ();
	}
	
	/// <summary>
	/// SLERPPOS grows by 0.02 per step and is never reset, so after 50 steps it reaches 1. Slerp
	/// clamps t there, and each later step sets the rotation straight to the current aim.
	/// </summary>
	private void RotateToFacePlayer () {
		transform.rotation = Quaternion.Slerp(transform.rotation, RotationDifference, SLERPPOS);
		SLERPPOS += RotationIncrementPerCall;
	}
}
