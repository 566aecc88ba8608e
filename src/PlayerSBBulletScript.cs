/*
 * Moves a player projectile and ends its life either on a timer or on hitting an Enemy. Configure
 * sets the lifetime and direction and then starts its life, or defers the start to OnEnable when
 * the object is inactive, because coroutines can only start on active objects. After a 0.1 s delay
 * the bullet moves along +z each frame. It ends by pushing nearby rigidbodies outward and handing
 * itself back through cc.UnSpawnPlayerSBBullet, so cc must be set beforehand.
 */
using System.Collections;
using AgentDestruct;
using UnityEngine;

public class PlayerSBBulletScript : MonoBehaviour
{
	private Vector3 MoveDirection;
	private bool moving;
	private float moveDelay;
	private bool pendingStart;
	
	public CentralControllerScript cc;
	public GameObject MCP;
	/// <summary>
	/// Reach and strength of the outward push in Explode.
	/// </summary>
	private float radius = 20.0f;
	private float power = 800.0f;
	private float TimeToDeactivation = 4.0f;
	
	public SBSoundPlayerScript SBSoundPlayerScript;
	
	public void Explode() {			
		Vector3 explosion_position = transform.position;
		
		Collider[] colliders = Physics.OverlapSphere (explosion_position, radius);
		foreach (Collider hit in colliders){	
			if (hit && hit.attachedRigidbody) {
	            hit.attachedRigidbody.AddExplosionForce(power, explosion_position, radius);
	      	}
		}       
	}	  	
	
	public void SetMCPConnection(GameObject MCP) {
		this.MCP = MCP;
	}
	
	public void SetCentralController(CentralControllerScript cc) {
		this.cc = cc;
	}

	private void CancelAllRepeatInvokes() {
		moving = false;
	}

	public void MakeVisible() {
		Renderer r = GetComponent<Renderer>();
		if (r) r.enabled = true;
	}

	public void Configure(int Identity) {		
		// This setting applies project-wide to layers 11 and 10, not just to this bullet, and
		// stays in effect after the bullet is gone.
		Physics.IgnoreLayerCollision(11, 10);
	
		// Overrides the 4 s default before BeginLife starts the timeout.
		TimeToDeactivation = 3.0f;
		MoveDirection = new Vector3(0f, 0f, 0.15f);

		if (isActiveAndEnabled) {
			BeginLife();
		} else {
			pendingStart = true;
		}
	}

	private void OnEnable() {
		if (pendingStart) BeginLife();
	}

	private void BeginLife() {
		pendingStart = false;
		// Starts the lifetime timeout, which counts scaled time, so pausing also pauses it.
		Deactivate();
		// Short delay before the bullet starts moving.
		moveDelay = 0.1f;
		moving = true;
	}

	private void Update() {
		if (!moving) return;
		// The countdown uses scaled delta time, so a paused game holds the bullet in place.
		if (moveDelay > 0f) {
			moveDelay -= Time.deltaTime;
			return;
		}
		MoveFunction();
	}
		
	private void MoveFunction() {
		transform.position += MoveDirection * LegacyTiming.Calls(0.05f);
	}
	
	public void ModeIsOver() {}	

	void OnCollisionEnter(Collision c) {
		
		if (c.gameObject.tag == "Enemy") {	
			cc.CreateMultiEffect(transform.position, transform.rotation, 1);
			Explode ();
			ShutDown();				
		}
	}
		
	
// Clean-up FUNCTIONS 
	public void Deactivate() { 
		StartCoroutine(DeactivateRoutine());
	} 
	
	private IEnumerator DeactivateRoutine() {
		yield return new WaitForSeconds(TimeToDeactivation);
		ShutDown();
	}

	public void OnDisable() {
		// A bullet disabled mid-flight loses its timeout and movement and only restarts through a
		// later Configure.
		StopAllCoroutines();
		moving = false;
	}	
	
	public void ShutDown() {	
		CancelAllRepeatInvokes();
		StopAllCoroutines();
		cc.UnSpawnPlayerSBBullet(this.gameObject);	
	}
}
