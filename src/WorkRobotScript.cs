/*
 * Moves a robot along a chain of four waypoints, 1-2-3-4, choosing at random which way to go at
 * nodes 2 and 3, plays a looping sound, and broadcasts PlayerIsFried to MCP when a Player-tagged
 * collider touches it. Waypoint positions are copied once in Awake. Start chooses a random
 * starting node, and Update then runs MainActionLoop in fixed steps. Each step moves the robot a
 * fraction of the way from StartingPosition to Target until it arrives and picks the next leg.
 */
using UnityEngine;
using AgentDestruct;

public class WorkRobotScript : MonoBehaviour {
	public GameObject MCP;
	public CentralControllerScript cc;
	public AudioClip RobotSoundLoop;
	public GameObject ExternalWayPoint01;
	public GameObject ExternalWayPoint02;
	public GameObject ExternalWayPoint03;
	public GameObject ExternalWayPoint04;
	Vector3 WayPoint01;
	Vector3 WayPoint02;
	Vector3 WayPoint03;
	Vector3 WayPoint04;
	Vector3 Target = new Vector3 (0.03360624f, 0.01661692f, -0.3009318f);
	Vector3 StartingPosition;
	int RandomNum;
	float GoalRange = 0.01f;
	float Pos;
	public float Speed = 10;
	float InternalSpeed = 30;
	float JourneyDistance = 15f;
	int DepartureNodeNumber = 1;
	private Transform ThisTransform;
	private AudioSource audioSource;
	private Rigidbody rb;
	private FixedStepper loopStepper;

	void ConvertWayPoints () {
		WayPoint01 = ExternalWayPoint01.transform.position;
		WayPoint02 = ExternalWayPoint02.transform.position;
		WayPoint03 = ExternalWayPoint03.transform.position;
		WayPoint04 = ExternalWayPoint04.transform.position;
	}

	public void SetMCPConnection (GameObject MCP) {
		this.MCP = MCP;
	}

	public void SetCentralController (CentralControllerScript cc) {
		this.cc = cc;
	}	

	void Awake () {
		ThisTransform = transform;
		audioSource = GetComponent<AudioSource> ();
		rb = GetComponent<Rigidbody> ();
		ConvertWayPoints();
	}

	void Start () {
		Configure(1);
		SetRandomStartPoint();
		audioSource.Stop ();
		audioSource.clip = RobotSoundLoop;
		audioSource.loop = true;
		Invoke ("StartAudio",0.3f);
	}

	void StartAudio () {
		audioSource.Play ();
	}

	public void Configure (int StartPoint) {
		// Random.Range with ints excludes 5, so one of the four waypoints is picked and the
		// default case is never reached.
		switch(Random.Range(1,5)) {
		case 1:
			StartingPosition = WayPoint01; 
			ComingFromNode01();
			break;
		case 2:
			StartingPosition = WayPoint02; 
			ComingFromNode02();
			break;
		case 3:
			StartingPosition = WayPoint03; 
			ComingFromNode03();
			break;
		case 4:
			StartingPosition = WayPoint04; 
			ComingFromNode04();
			break;
		default:
			break;
		}	
	}

	private void SetRandomStartPoint () {
		// This sets Target to waypoint 2 whatever Configure chose, while StartingPosition keeps
		// Configure's pick.
		ComingFromNode01();
		loopStepper = new FixedStepper(0.1f);
		LoopRunning = true;
	}

	bool LoopRunning;

	void Update () {
		if (LoopRunning)
			for (int loopSteps = loopStepper.Advance (Time.deltaTime); loopSteps > 0 && LoopRunning; loopSteps--)
				MainActionLoop ();
	}

	/// <summary>
	/// Position is set before Pos grows. On the first leg InternalSpeed is 30, so Pos goes 0, 0.3,
	/// 0.6, 0.9, 1.2, and Lerp clamps the fifth step onto Target. On later legs with Speed 10 over
	/// 20 units, InternalSpeed is 0.5, so a leg takes 200 steps.
	/// </summary>
	void MainActionLoop () { 
		ThisTransform.position = Vector3.Lerp (StartingPosition,Target,Pos);
		Pos = Pos + InternalSpeed*0.01f; 
		if (Vector3.Distance (Target,ThisTransform.position) < GoalRange) {
			SwitchTargetRandom();
		}
	}
	
	private void SwitchTargetRandom () {
		// DepartureNodeNumber is the node just reached, so it decides which neighbours can come
		// next.
		StartingPosition = ThisTransform.position;
		switch (DepartureNodeNumber) {
		case 1:
			ComingFromNode01();	
			break;
		case 2:
			ComingFromNode02();
			break;
		case 3:
			ComingFromNode03();
			break;
		case 4:
			ComingFromNode04();
			break;
		}	
		JourneyDistance = Vector3.Distance(Target,StartingPosition);
		InternalSpeed = Speed * (1/JourneyDistance);
		Pos = 0f;
	} 

	private void ComingFromNode01 () {
		Target = WayPoint02;
		ThisTransform.LookAt(ExternalWayPoint02.transform);
		DepartureNodeNumber = 2;
	}
	
	private void ComingFromNode02 () {
		RandomNum = Random.Range(1,3);	
		switch (RandomNum) {
		case 1:
			Target = WayPoint01;
			DepartureNodeNumber = 1;
			ThisTransform.LookAt(ExternalWayPoint01.transform);
			break;
		case 2:
			Target = WayPoint03;
			DepartureNodeNumber = 3;
			ThisTransform.LookAt(ExternalWayPoint03.transform);
			break;
		}	
	}
	
	private void ComingFromNode03 () {
		RandomNum = Random.Range(1,3);	
		switch (RandomNum) {
		case 1:
			Target = WayPoint02;
			DepartureNodeNumber = 2;
			ThisTransform.LookAt(ExternalWayPoint02.transform);
			break;
		case 2:
			Target = WayPoint04;
			DepartureNodeNumber = 4;
			ThisTransform.LookAt(ExternalWayPoint04.transform);
			break;
		}	
	}
	
	private void ComingFromNode04 () {
		Target = WayPoint03;
		DepartureNodeNumber = 3;
		ThisTransform.LookAt(ExternalWayPoint03.transform);
	}

	void OnTriggerEnter (Collider c) {
		if (c.gameObject.tag == "Player") {
			// Handing the body to physics and stopping the loop freezes the path; the loop
			// condition in Update also skips any steps left in that frame.
			rb.isKinematic = false;
			LoopRunning = false;
			MCP.BroadcastMessage("PlayerIsFried");
		}
	}
}
