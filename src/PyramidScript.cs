/*
 * Enemy pyramid made of three parts, each spinning on its own random y rate while the whole
 * pyramid spins on a random three-axis rate. When a Player or PlayerBullet hits it, it adds 125
 * points, spawns effect 1, turns its collider into a trigger and explodes. The parts get new
 * random three-axis spins, the parent stops spinning, and the parts drift apart vertically.
 * ShutDown runs 3 s later to hide and deactivate it. Both connections must be set through the
 * setters before any collision.
 */
using AgentDestruct;
using UnityEngine;

public class PyramidScript : MonoBehaviour
{
	public Transform PyrTop;
	public Transform PyrMid;
	public Transform PyrBot;
	private Transform ThisTransform;
	private int OurPointValue = 125;

	public Renderer PyrTopRender;
	public Renderer PyrMidRender;
	public Renderer PyrBotRender;
	private Vector3 ParentRotatDir;
	private Vector3 TopRotatDir;
	private Vector3 MidRotatDir;
	private Vector3 BotRotatDir;

	private SBScoreBoardScript ScoreBoardScript;
	private CentralControllerScript CentralControllerScript;
	private bool spinPieces;
	private bool spinParent;
	private bool movePieces;

	private void Awake() {
		ThisTransform = transform;
		// The integer Random.Range excludes the upper bound, so each rate is a whole number from
		// -10 to 9.
		TopRotatDir = new Vector3(0.0f, Random.Range(-10, 10), 0.0f);
		MidRotatDir = new Vector3(0.0f, Random.Range(-10, 10), 0.0f);
		BotRotatDir = new Vector3(0.0f, Random.Range(-10, 10), 0.0f);
		ParentRotatDir = new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), Random.Range(-10, 10));
		spinPieces = true;
		spinParent = true;
	}

	private void Update() {
		if (spinPieces) RotationFunction();
		if (spinParent) RotateParent();
		if (movePieces) MovePiecesAway();
	}

	public void SetScoreBoardScriptConnection(SBScoreBoardScript Incoming) {
		ScoreBoardScript = Incoming;
	}	

	public void SetCentralControllerConnection(CentralControllerScript Incoming) {
		CentralControllerScript = Incoming;
	}

	private void RotationFunction() {
		float dt = LegacyTiming.Calls(0.1f);
		PyrTop.Rotate(TopRotatDir * dt);
		PyrMid.Rotate(MidRotatDir * dt);
		PyrBot.Rotate(BotRotatDir * dt);
	}

	private void RotateParent() {
		ThisTransform.Rotate(ParentRotatDir * LegacyTiming.Calls(0.1f));
	}

	void OnCollisionEnter(Collision c) {
		if ((c.gameObject.tag == "Player") || (c.gameObject.tag == "PlayerBullet")) {
			ScoreBoardScript.AddToScore(OurPointValue);
			CentralControllerScript.CreateMultiEffect(transform.position, transform.rotation, 1);
			Collider myCollider = GetComponent<Collider>();
			// Becoming a trigger stops further collision events, so the pyramid scores only once.
			if (myCollider) myCollider.isTrigger = true;
			Explode();
		}
	}

	public void ShutDown() {
		PyrTopRender.enabled = false;
		PyrMidRender.enabled = false;
		PyrBotRender.enabled = false;
		movePieces = false;
		spinPieces = false;
		UnityCompat.SetActiveRecursively(this.gameObject, false);
	}

	// Resets the object trajectories 
	public void Explode() {
		TopRotatDir = new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), Random.Range(-10, 10));
		MidRotatDir = new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), Random.Range(-10, 10));
		BotRotatDir = new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), Random.Range(-10, 10));
		spinParent = false;
		movePieces = true;
		// Invoke counts scaled time, so a pause delays the shutdown.
		Invoke("ShutDown", 3.0f);
	}

	private void MovePiecesAway() {
		float dt = LegacyTiming.Calls(0.07f);
		Vector3 pos = PyrTop.position;
		// The top rises at twice the mid's speed while the bottom sinks at the mid's speed, which
		// spreads the parts apart.
		pos.y += 0.2f * dt;
		PyrTop.position = pos;
		pos = PyrMid.position;
		pos.y += 0.1f * dt;
		PyrMid.position = pos;
		pos = PyrBot.position;
		pos.y -= 0.1f * dt;
		PyrBot.position = pos;
	}
}
