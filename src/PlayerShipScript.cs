/*
 * Drives the player ship once BeginAction is called. Each frame Update reads smoothed steering
 * input, rolls the ship, and moves it forward along z and sideways within about ±2.80 in x.
 * FireWeaponHasBeenCalled spawns a sound and a bullet effect, rate-limited by ReloadTime. An Enemy
 * collision while unshielded either drains the shield and grants a short invulnerability, or, once
 * the shield is spent, kills the ship and broadcasts PlayerHasDied to MCP objects. Death and
 * GoalReached both stop firing and turn the collider into a trigger.
 */
using System.Collections;
using AgentDestruct;
using UnityEngine;

/// <summary>
/// Player Ship script that has (rotation) movement and firing capabilities.
/// </summary>
public class PlayerShipScript : MonoBehaviour
{
	public PlayerShipObjectScript PlayerShipObjectScript;
	
	private bool ShieldOn;
	
	public SBSoundPlayerScript SBSoundPlayerScript;
	public float MasterSpeed = 1.0f;

	/// <summary>
	/// With 100 and 50 per hit, the first hit leaves 50, the second 0, and the third unshielded hit
	/// kills. Each damaging hit gives 1.5 s during which Enemy hits are ignored.
	/// </summary>
	private int ShieldLevel = 100;
	private int ShieldLostPerHit = 50;
	private float radius = 15.0f;
	private float power = 20.0f;
	private Quaternion FullLeftTilt = Quaternion.Euler(new Vector3(0, 0, 50));
	private Quaternion FullRightTilt = Quaternion.Euler(new Vector3(0, 0, -50));

	/// <summary>
	/// Starting at -0.5 makes the first shot available at once: 0.2 + -0.5 = -0.3, which Time.time
	/// always exceeds.
	/// </summary>
	private float LastShot = -0.5f;
	private float ReloadTime = 0.2f;
	private float PriorFrameTilt;
	private float PhoneTilt;
	private float ShipTiltLERPPOS;

	private float ShipLeftRightSpeed = 8.0f;
	private float ShipForwardSpeed = 0.01f;
	private float MaxLeftPos = 2.87f;
	private float MaxRightPos = -2.87f;

	private bool ShipIsActive;
	private bool BeginActionHasBeenCalled = false;
	private bool MoveActive;
	public bool GodMode;

	public GameObject PlayerShipObject;
	public GameObject BulletGenerationPoint;
	public CentralControllerScript CentralControllerScript;

	private Collider col;
	private Rigidbody rb;

	private void Awake() {
		col = GetComponent<Collider>();
		rb = GetComponent<Rigidbody>();
		// GodMode is read once, here. A trigger collider gets no OnCollisionEnter, so the ship
		// takes no hits.
		if (GodMode) {
			col.isTrigger = true;
		}
	}

	public void SetShipMovementSpeed(float ForwardSpeed, float LeftRightSpeed) {
		ShipForwardSpeed = ForwardSpeed;
		ShipLeftRightSpeed = LeftRightSpeed;
	}

	public void BeginAction() {
		// Only the first call starts the ship; later calls do nothing.
		if (!BeginActionHasBeenCalled) {
			MoveActive = true;	
			ShipIsActive = true;
			BeginActionHasBeenCalled = true;
		}
	}
	
	public void FireWeaponHasBeenCalled() { 
		// A shot at Time.time 10.0 blocks the next until Time.time passes 10.2. Time.time stops
		// while paused, so the wait pauses too.
		if ((Time.time > ReloadTime + LastShot) && (ShipIsActive))	{
			// the central controller generates the sound if the associated sound
			// effect is "live"...
			CentralControllerScript.CreateAASoundPlayer(transform.position, transform.rotation, 4);
			// A gun is fired...
			CentralControllerScript.CreateMultiEffect(BulletGenerationPoint.transform.position, transform.rotation, 13);
			LastShot = Time.time;
			Rumble.Play(RumbleEvent.PlayerFire);
		}
	}
	
	private void Update() {
		if (MoveActive) MoveTheShip();
	}
	
	private void MoveTheShip() {
		// Steering input, optionally inverted.
		InputSettings input = InputSettings.Instance;
		float dir = input.invertSteer ? -1f : 1f;
		float Tilt = GameInput.Steer * input.steerMaxTilt * dir;

		// Exponential smoothing, so a touch ramps up smoothly instead of snapping.
		PhoneTilt = PriorFrameTilt + (Tilt - PriorFrameTilt) * LegacyTiming.Smooth(0.3f, 0.01f);
		PriorFrameTilt = PhoneTilt;

		// Maps tilt -1..1 to 0..1: -1 gives the full +50° z roll, 0 upright and +1 the full -50°
		// roll. Lerp clamps, so larger tilts hold at full roll.
		transform.rotation = Quaternion.Lerp(FullLeftTilt, FullRightTilt, (PhoneTilt + 1.0f) / 2.0f);

		float dt = LegacyTiming.Calls(0.01f);
		Vector3 CurrentPosition = transform.position;
		CurrentPosition.z = CurrentPosition.z + (ShipForwardSpeed * dt);

		// The bound is checked before the step, so one step can carry x slightly past ±2.80.
		if ((PhoneTilt > 0.0f) && (CurrentPosition.x < 2.80f)) {
			CurrentPosition.x = CurrentPosition.x + (ShipLeftRightSpeed * Mathf.Abs(PhoneTilt) * dt);
			ShipTiltLERPPOS = (PhoneTilt * 0.174216019916534f) - 0.50f;
		}	
		
		if ((PhoneTilt < 0.0f) && (CurrentPosition.x > -2.80f)) {
			CurrentPosition.x = CurrentPosition.x - (ShipLeftRightSpeed * Mathf.Abs(PhoneTilt) * dt);
			ShipTiltLERPPOS = Mathf.Abs(PhoneTilt) * 0.174216019916534f;
		}

		transform.position = CurrentPosition;
	}
	
	private void OnCollisionEnter(Collision c) {
		if ((ShieldOn == false) && (c.gameObject.tag == "Enemy")) {
			// The death branch runs once for each MCP-tagged object found, broadcasting
			// PlayerHasDied to each one.
			if (ShieldLevel <= 0) {
				GameObject[] r;
				r = GameObject.FindGameObjectsWithTag("MCP");
				if (r.Length != 0) {
					foreach (GameObject g in r) {
						MoveActive = false;
						StopAllCoroutines();	
						col.isTrigger = true;
						g.BroadcastMessage("PlayerHasDied");
						ShipIsActive = false;
						Renderer PlayerMesh = PlayerShipObject.GetComponent<Renderer>();
						if (PlayerMesh) {
							PlayerMesh.enabled = false;
						}
						Explode();
						CentralControllerScript.CreateMultiEffect(transform.position, transform.rotation, 1);
						AASoundPlayerScript.ExemptNextFromSilence();
						CentralControllerScript.CreateAASoundPlayer(transform.position, transform.rotation, 2);
						Rumble.Play(RumbleEvent.PlayerShipDestroyed);
					}
				} 
			}else if (ShieldLevel > 1) {
				ShieldLevel -= ShieldLostPerHit;
				ActivateShields(1.5f);
				Rumble.Play(RumbleEvent.ShieldHit);
			}
		}  
	}	
	
	public void ActivateShields(float ShieldActivationTime) {
		StartCoroutine(ActivateShieldsRoutine(ShieldActivationTime));
	}
	
	private IEnumerator ActivateShieldsRoutine(float ShieldActivationTime) {
		SBSoundPlayerScript.PlayPlayerShieldActivated();
		ShieldOn = true;
		this.PlayerShipObjectScript.TurnShieldOn();
		// Scaled time, so a pause also extends the shield.
		yield return new WaitForSeconds(ShieldActivationTime);
		this.PlayerShipObjectScript.TurnShieldOff();
		ShieldOn = false;
	}

	public void GoalReached() {
		ShipIsActive = false;
		// A trigger collider stops further collision damage, but MoveActive stays set, so the ship
		// keeps moving.
		col.isTrigger = true;
	}
	
	public void Explode() {			
		Vector3 explosion_position = transform.position;
		
		// Every rigidbody with a collider within 15 units is pushed away from the ship with force
		// 20.
		Collider[] colliders = Physics.OverlapSphere (explosion_position, radius);
		foreach (Collider hit in colliders){	
			if (hit && hit.attachedRigidbody) {
	            hit.attachedRigidbody.AddExplosionForce(power, explosion_position, radius);
	      	}
		}       
	}
}
