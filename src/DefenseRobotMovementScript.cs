/*
 * Moves a robot back and forth along four waypoints taken from tile objects, arranged as a chain
 * 1-2-3-4. From an end node the next target is its only neighbour; from node 2 or 3 it is picked
 * at random between the two neighbours. Movement advances in fixed 0.1 s steps: each step places
 * the robot by lerping from StartingPosition to Target and raises Pos, and on arrival
 * SwitchTargetRandom starts the next leg. Touching the player stops the robot and broadcasts
 * PlayerIsFried through the MCP hierarchy.
 */
using AgentDestruct;
using UnityEngine;

public class DefenseRobotMovementScript : MonoBehaviour
{
    public GameObject MCP;
    public CentralControllerScript cc;
    public GameObject SoundPlayer;
    public GameObject TileTransform01;
    public GameObject TileTransform02;
    public GameObject TileTransform03;
    public GameObject TileTransform04;
    Vector3 WayPoint01, WayPoint02, WayPoint03, WayPoint04;
    private Vector3 Target = new Vector3(0.03360624f, 0.01661692f, -0.3009318f);
    private float GoalRange = 0.01f;
    Vector3 StartingPosition;
    float Speed = 10;
    float InternalSpeed = 30;
    float JourneyDistance = 15;
    int DepartureNodeNumber = 1;
    int RandomNum;

    float Pos;

    public void ConvertWayPoints()
    {
        // All four tile references must be set before Awake, which copies their positions once;
        // moving the tiles later does not change the route.
        WayPoint01 = TileTransform01.transform.position;
        WayPoint02 = TileTransform02.transform.position;
        WayPoint03 = TileTransform03.transform.position;
        WayPoint04 = TileTransform04.transform.position;
    }

    public void SetMCPConnection(GameObject MCP)
    {
        this.MCP = MCP;
    }

    public void SetCentralController(CentralControllerScript cc)
    {
        this.cc = cc;
    }

    const float MainActionInterval = 0.1f;
    FixedStepper stepper = new FixedStepper(MainActionInterval);
    bool moving;

    void Awake()
    {
        ConvertWayPoints();
    }
    // Use this for initialization
    void Start()
    {
        Configure(1);
        SetRandomStartPoint();
    }

    public void Configure(int StartPoint)
    {
        // Unity's int Random.Range excludes the upper bound, so this picks 1 to 4, placing the
        // start on one of the four waypoints.
        switch (Random.Range(1, 5))
        {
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

    public void SetRandomStartPoint()
    {
        // Overrides the target chosen by Configure, so the first leg always heads to WayPoint02;
        // if the start was WayPoint02, the first step is already within GoalRange and a new leg is
        // picked at once.
        ComingFromNode01();
        moving = true;
        stepper = new FixedStepper(MainActionInterval);
        MainActionLoop();
    }

    void Update()
    {
        if (moving)
        {
            // Catches up on every step due this frame, but stops mid-batch as soon as a collision
            // clears moving.
            for (int due = stepper.Advance(Time.deltaTime); due > 0 && moving; due--)
            {
                MainActionLoop();
            }
        }
    }

    public void MainActionLoop()
    {
        transform.position = Vector3.Lerp(StartingPosition, Target, Pos);
        // The first leg uses InternalSpeed 30, so Pos runs 0, 0.3, 0.6, 0.9, 1.2; Lerp clamps
        // above 1, so the fifth step lands on Target.
        Pos = Pos + (InternalSpeed * .01f);
        if (Vector3.Distance(Target, transform.position) < GoalRange)
        {
            SwitchTargetRandom();
        }
    }

    public void SwitchTargetRandom()
    {
        StartingPosition = transform.position;
        switch (DepartureNodeNumber)
        {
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
            default:
                break;
        }
        JourneyDistance = Vector3.Distance(Target, StartingPosition);
        // Scaling by leg length gives a constant ground speed: for a 5-unit leg InternalSpeed is
        // 2, Pos grows 0.02 per 0.1 s step, and the leg takes 50 steps, 5 s, or 1 unit per second.
        InternalSpeed = Speed * (1f / JourneyDistance);
        Pos = 0.0f;
    }

    public void ComingFromNode01()
    {
        Target = WayPoint02;
        DepartureNodeNumber = 2;
    }
    public void ComingFromNode02()
    {
        // Yields 1 or 2 with equal chance, so node 2 goes back to 1 or on to 3.
        RandomNum = Random.Range(1, 3);
        switch (RandomNum)
        {
            case 1:
                Target = WayPoint01;
                DepartureNodeNumber = 1;
                break;
            case 2:
                Target = WayPoint03;
                DepartureNodeNumber = 3;
                break;
            default:
                break;
        }
    }

    public void ComingFromNode03()
    {
        RandomNum = Random.Range(1, 3);
        switch (RandomNum)
        {
            case 1:
                Target = WayPoint02;
                DepartureNodeNumber = 2;
                break;
            case 2:
                Target = WayPoint04;
                DepartureNodeNumber = 4;
                break;
            default:
                break;
        }
    }
    public void ComingFromNode04()
    {
        Target = WayPoint03;
        DepartureNodeNumber = 3;
    }

    void OnCollisionEnter(Collision c)
    {
        if (c.gameObject.tag == "Player")
        {
            moving = false;
            MCP.BroadcastMessage("PlayerIsFried");
        }
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "Player")
        {
            moving = false;
            MCP.BroadcastMessage("PlayerIsFried");
        }
    }

    public void Explode()
    {
        Vector3 explosionPos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, 20);
        foreach (Collider hit in colliders)
        {
            if (hit && hit.attachedRigidbody)
            {
                hit.attachedRigidbody.AddExplosionForce(200, explosionPos, 20, 3.0F);
            }
        }
    }
}
