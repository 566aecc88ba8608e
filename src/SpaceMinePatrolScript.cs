/*
 * Moves a spinning mine along straight legs between four waypoints copied from tile objects,
 * stepping a 20 Hz simulation from Update. Each leg lerps from StartingPosition to Target. On
 * arrival, the node just reached chooses the next target, either in fixed order or, with
 * MoveRandom, a random neighbour. A player bullet scores points, and a hit from the bullet or the
 * player explodes and deactivates the mine.
 */
using UnityEngine;


public class SpaceMinePatrolScript : MonoBehaviour
{

    //Connections
    public CentralControllerScript CentralControllerScript;
    public SB01MCPScript SB01MCPScript;
    public SBSoundPlayerScript  SBSoundPlayerScript;
    public SBScoreBoardScript       SBScoreBoardScript;
	public Transform PlayerShip;
	
	//Defining Points Values for object when shot
	public int OurPointValue = 300;
	
	public Vector3 RotatDir = new Vector3(10f,3f,7f);
	private float radius = 1.0f;
	private float power = 20f;
	
	public bool MoveRandom;
	public bool AutoRotate;
	
	private Transform ThisTransform;
	
	
	//Auto Rotate Variables
	private float RandomX;
	private float RandomY;
	private float RandomZ;
	
	
	//For Random Movement
	private Vector3 WayPoint01;
	private Vector3 WayPoint02;
	private Vector3 WayPoint03;
	private Vector3 WayPoint04;
	public GameObject TileTransform01;
	public GameObject TileTransform02;
	public GameObject TileTransform03;
	public GameObject TileTransform04;
	
	//Local Transform Variables
	private Vector3 StartingPosition;
	private Vector3 Target = new Vector3(0.03360624f,0.01661692f,-0.3009318f);
	
	//Goal Condition
	private float GoalRange = 0.01f;
	
	//Movement Variables
	public float Speed = 10f;
	private float InternalSpeed = 30f;
	private float JourneyDistance = 15f;
	
	//RandomTracking
	private int DepartureNodeNumber = 1;
	private int RandomNum;
	private float Pos = 0f;
	
    //Fixed Timestep (20 Hz)
    private const float FixedStep = 0.05f;
    /// <summary>
    /// Update runs MainActionLoop as many times as Advance returns for the frame's delta time.
    /// SetRandomStartPoint replaces this instance when the loop starts.
    /// </summary>
    private AgentDestruct.FixedStepper stepper = new AgentDestruct.FixedStepper(FixedStep);



	void ConvertWayPoints ()
	{
		WayPoint01 = TileTransform01.transform.position;
		WayPoint02 = TileTransform02.transform.position;
		WayPoint03 = TileTransform03.transform.position;
		WayPoint04 = TileTransform04.transform.position;
		
	}
	
	
	void Awake ()
	{
		ThisTransform = transform;
		// Waypoints are copied once here, so moving the tile objects later does not change the
		// route. All four tile references must be set before Awake.
		ConvertWayPoints();
		if(AutoRotate)
		{
			RandomX = Random.Range(-1f,1f);
			RandomY = Random.Range(-1f,1f);
			RandomZ = Random.Range(-1f,1f);
			
			Rigidbody ProjectileRigidBody = GetComponent<Rigidbody>();
			
			if(ProjectileRigidBody)
			{
 			 ProjectileRigidBody.AddRelativeTorque(RandomX,RandomY,RandomZ);
			}
		}
	}
	
	void Start()
	{
		// Configure draws Random.Range(1,5), an int from 1 to 4, as the start waypoint.
		// SetRandomStartPoint then resets the target to waypoint 2, so the first leg always runs
		// from that random start to waypoint 2.
		Configure(1);
		SetRandomStartPoint();
	}
	
	public void Configure(int StartPoint)
	{
	 switch(Random.Range(1,5)){
			 default:
			 break;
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
			 
		   
	  }
   }
	private void SetRandomStartPoint ()
	{
		ComingFromNode01();
        stepper = new AgentDestruct.FixedStepper(FixedStep);
		loopActive = true;
	}


    // --- Master loop control -------------------------------------------
    // loopActive gates the main loop; ShutDown clears it.
    private bool loopActive = false;

    void Update()
    {
        if (!loopActive) return;
        // Fixed simulation step.
        int steps = stepper.Advance(Time.deltaTime);
        for (int i = 0; i < steps && loopActive; i++)
        {
            MainActionLoop();
        }
    }

    void MainActionLoop()
    {
		//Local Movement
		transform.Rotate(RotatDir);
		// Until the first arrival InternalSpeed is 30, so Pos takes the values 0, 0.3, 0.6, 0.9
		// and then 1.2. Lerp clamps 1.2 to 1, so the mine reaches Target on the fifth step.
		transform.position = Vector3.Lerp(StartingPosition, Target, Pos);
		Pos += (InternalSpeed * 0.01f);
		
		// Arrival counts at anything within 0.01 of Target, and the next leg starts from the
		// current position rather than the exact waypoint.
		if(Vector3.Distance(Target, transform.position)<GoalRange)
		{
			SwitchTargetRandom();
		}
		


    }
	
	void SwitchTargetRandom()
	{
		StartingPosition = transform.position;
		
		// DepartureNodeNumber is the node just reached. Each ComingFromNode method stores the
		// number of the target it picks, so the value stays between 1 and 4.
		switch(DepartureNodeNumber){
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
		
		JourneyDistance = Vector3.Distance(Target, StartingPosition);
		// Pos now grows by Speed * 0.01 / distance per step, which is 0.2 * Speed units a second
		// at 20 Hz. For example, with Speed 10 and a 20-unit leg, Pos gains 0.005 per step and the
		// leg takes 200 steps, or 10 seconds.
		InternalSpeed = Speed *(1.0f/JourneyDistance);
		Pos=0f;
	}
	void ComingFromNode01 ()
	{
	  Target = WayPoint02;
	  DepartureNodeNumber=2;
	}
	void ComingFromNode02 ()
	{
	  if(MoveRandom)
	  {
		// Random.Range(1,3) returns 1 or 2, so either neighbour is chosen with equal odds and the
		// default case never runs.
		RandomNum = Random.Range(1,3);
		  		switch(RandomNum){
		 		default:
		 		break;
		  		case 1:
		  		Target = WayPoint01;
		  		DepartureNodeNumber=1;
		 		break;
		  		case 2:
		   		Target = WayPoint03;
		 		DepartureNodeNumber=3;
		 		break;
	  		}
	 }
	   if(!MoveRandom)
	   {
		 Target = WayPoint03;
		 DepartureNodeNumber=3;
	   }
	}
	void ComingFromNode03 ()
	{
		if(MoveRandom)
	  {
		RandomNum = Random.Range(1,3);
		  		switch(RandomNum){
		 		default:
		 		break;
		  		case 1:
		  		Target = WayPoint02;
		  		DepartureNodeNumber=2;
		 		break;
		  		case 2:
		   		Target = WayPoint04;
		 		DepartureNodeNumber=4;
		 		break;
	  		}
	 }
	   if(!MoveRandom)
	   {
		 Target = WayPoint04;
		 DepartureNodeNumber=4;
	   }
	}
	/// <summary>
	/// In random mode node 4 only leads back to 3 and node 1 only to 2, so the path stays on the
	/// chain 1-2-3-4. In fixed mode the order is 1, 2, 3, 4 and then back to 1.
	/// </summary>
	void ComingFromNode04 ()
	{
	  if(MoveRandom)
	  {
		Target = WayPoint03;
		DepartureNodeNumber=3;
	  }
	   if(!MoveRandom)
	   {
		 Target = WayPoint01;
		 DepartureNodeNumber=1;
	   }
	}
	

//Communications
    public void SetScoreBoardScriptConnection (SBScoreBoardScript  Incoming)
    {
      this.SBScoreBoardScript  = Incoming;
    }
	
	   public void SetMCPScriptConnection (SB01MCPScript  Incoming)
    {
      this.SB01MCPScript  = Incoming;
		PlayerShip = this.SB01MCPScript.SendPlayerShipLink();
    }
	
	public void SetCentralControllerConnection (CentralControllerScript Incoming)
    {
	  this.CentralControllerScript = Incoming;
	}
	
		void OnCollisionEnter(Collision  c)
    {
	 	// A player bullet adds OurPointValue before shutdown, touching the player shuts down
	 	// without points, and any other tag is ignored.
	 	if(c.gameObject.tag=="PlayerBullet")
	 	{
		 SBScoreBoardScript.AddToScore (OurPointValue);
		 ShutDown();
	 	}
	    else if(c.gameObject.tag == "Player")
	 {
	 ShutDown();
	 }
	}
	
	public void ShutDown ()
    {
        loopActive = false;   // stop simulation before deactivating
    	Explode();
		CentralControllerScript.CreateMultiEffect(transform.position,transform.rotation,1);
		gameObject.SetActive(false);
	
	}
	
	public void Explode()
	{
	 Vector3 TestSphereCenter = transform.position;
	 // Each collider within radius 1 that has a rigidbody gets force 20 with upward modifier 3. A
	 // rigidbody with several colliders in range is pushed once per collider.
	 Collider[] TestColliders = Physics.OverlapSphere(TestSphereCenter, radius);
	 for(int i = 0; i < TestColliders.Length; i++)
	 {
	  if(TestColliders[i] && TestColliders[i].attachedRigidbody)
			{
			  TestColliders[i].attachedRigidbody.AddExplosionForce(power, TestSphereCenter, radius, 3.0f);
			}
	 }
	}
}
