/*
 * Moves the platform along four waypoint positions in the order 1, 2, 3, 4, 3, 2, 1 and on,
 * pausing StopTime seconds at nodes 1 and 4. Start fixes a random starting point and a first leg
 * toward waypoint 2, and then a fixed 0.05 s stepper drives MainActionLoop from Update. Each
 * arrival runs SwitchTargetRandomRoutine, which picks the next target with the ComingFromNode
 * methods and rescales the speed to the new leg's length. Trigger events parent the player to the
 * platform so the player rides along.
 */
using UnityEngine;
using System.Collections;
using AgentDestruct;

// Moving platform that travels back and forth along four waypoints taken
// from the referenced tile objects, carrying the player while on board.
public class MovingPlatformScript : MonoBehaviour
{
    /// <summary>
    /// Sets how fast Pos runs from 0 to 1 on every leg after the first.
    /// </summary>
    public float Speed = 10f;
    public float StopTime = 2f;
    /// <summary>
    /// When true, the platform advances only while the player is on board and halts mid-leg
    /// otherwise.
    /// </summary>
    public bool TouchToMove;
    private int HasBeenCalled;
    public GameObject ObjectToTrigger;
    public GameObject Player;
    private bool PlayerIsOnBoard;
    private Transform ThisTransform;
    private Vector3 Target = new Vector3(0.03360624f, 0.01661692f, -0.3009318f);
    /// <summary>
    /// 1 means heading toward node 4 and 2 toward node 1; only the end nodes set it.
    /// </summary>
    private int TravelDirection;
    private Vector3 WayPoint01;
    private Vector3 WayPoint02;
    private Vector3 WayPoint03;
    private Vector3 WayPoint04;

    public GameObject TileTransform01;
    public GameObject TileTransform02;
    public GameObject TileTransform03;
    public GameObject TileTransform04;

    private Vector3 StartingPosition;
    private float GoalRange = 0.01f;
    private float Pos = 0f;
    /// <summary>
    /// The first leg uses this fixed 30, so Pos grows by 0.3 per tick and the platform reaches its
    /// target on the fifth tick, when Pos is 1.2 and Lerp clamps it, whatever the leg's length.
    /// </summary>
    private float InternalSpeed = 30f;
    private float JourneyDistance = 15f;
    /// <summary>
    /// The number of the node being targeted, read on arrival to choose the next leg.
    /// </summary>
    private int DepartureNodeNumber = 1;

    private FixedStepper loopStepper;
    private bool LoopRunning;

    /// <summary>
    /// Positions are read once, in Awake, so moving a tile afterwards does not change the path.
    /// </summary>
    private void ConvertWayPoints()
    {
        WayPoint01 = TileTransform01.transform.position;
        WayPoint02 = TileTransform02.transform.position;
        WayPoint03 = TileTransform03.transform.position;
        WayPoint04 = TileTransform04.transform.position;
    }

    public void SetConnectionToPlayer(GameObject Player)
    {
        this.Player = Player;
    }

    private void Awake()
    {
        ThisTransform = transform;
        ConvertWayPoints();
    }

    private void Start()
    {
        Configure(1);
        SetRandomStartPoint();
    }

    /// <summary>
    /// A random node from 1 to 4 (Range excludes 5) becomes StartingPosition; the target set here
    /// is replaced right after by SetRandomStartPoint in Start, so only the start point survives.
    /// </summary>
    public void Configure(int StartPoint)
    {
        switch (UnityEngine.Random.Range(1, 5))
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

    /// <summary>
    /// Always begins the first leg toward waypoint 2 and starts the 0.05 s ticks.
    /// </summary>
    private void SetRandomStartPoint()
    {
        ComingFromNode01();

        loopStepper = new FixedStepper(0.05f);
        LoopRunning = true;
    }

    private void Update()
    {
        if (LoopRunning)
        {
            // MainActionLoop runs once per step the stepper reports for this frame's time, so
            // motion is counted in ticks, not frames; a wait at an end node skips the rest.
            int steps = loopStepper.Advance(Time.deltaTime);
            for (int s = 0; s < steps && LoopRunning; s++)
            {
                MainActionLoop();
            }
        }
    }

    private void MainActionLoop()
    {
        if (TouchToMove)
        {
            if (PlayerIsOnBoard)
            {
                transform.position = Vector3.Lerp(StartingPosition, Target, Pos);
                // Pos is the Lerp fraction from StartingPosition. With Speed 10 on a 20 unit leg,
                // InternalSpeed is 0.5, Pos grows by 0.005 per tick, and the leg takes 200 ticks,
                // which is 10 s at 0.05 s per tick.
                Pos += InternalSpeed * 0.01f;
                // Arrival is checked on the position just set, within GoalRange; Lerp clamps Pos
                // above 1 to the target, so an overshoot still lands exactly on it.
                if (Vector3.Distance(Target, transform.position) < GoalRange)
                {
                    SwitchTargetRandom();
                }
            }
        }
        else if (!TouchToMove)
        {
            transform.position = Vector3.Lerp(StartingPosition, Target, Pos);
            Pos += InternalSpeed * 0.01f;
            if (Vector3.Distance(Target, transform.position) < GoalRange)
            {
                SwitchTargetRandom();
            }
        }
    }

    public void SwitchTargetRandom()
    {
        StartCoroutine(SwitchTargetRandomRoutine());
    }

    // Waits StopTime at the two end nodes before heading back. The loop holds meanwhile, so the
    // arrival is not seen again on every tick of the wait.
    private IEnumerator SwitchTargetRandomRoutine()
    {
        LoopRunning = false;
        // The next leg starts from where the platform actually stopped, not from the waypoint.
        StartingPosition = transform.position;
        switch (DepartureNodeNumber)
        {
            case 1:
                yield return new WaitForSeconds(StopTime);
                ComingFromNode01();
                break;
            // At nodes 2 and 3 nothing yields, so the routine finishes inside StartCoroutine and
            // the step loop carries on in the same frame.
            case 2:
                ComingFromNode02();
                break;
            case 3:
                ComingFromNode03();
                break;
            case 4:
                yield return new WaitForSeconds(StopTime);
                ComingFromNode04();
                break;
        }
        JourneyDistance = Vector3.Distance(Target, StartingPosition);
        // Dividing Speed by the leg length keeps the travel rate the same on legs of any length.
        InternalSpeed = Speed * (1f / JourneyDistance);
        Pos = 0f;
        LoopRunning = true;
    }

    private void ComingFromNode01()
    {
        TravelDirection = 1;
        Target = WayPoint02;
        DepartureNodeNumber = 2;
    }

    private void ComingFromNode02()
    {
        if (TravelDirection == 1)
        {
            Target = WayPoint03;
            DepartureNodeNumber = 3;
        }
        else if (TravelDirection == 2)
        {
            Target = WayPoint01;
            DepartureNodeNumber = 1;
        }
    }

    private void ComingFromNode03()
    {
        if (TravelDirection == 1)
        {
            Target = WayPoint04;
            DepartureNodeNumber = 4;
        }
        else if (TravelDirection == 2)
        {
            Target = WayPoint02;
            DepartureNodeNumber = 2;
        }
    }

    private void ComingFromNode04()
    {
        TravelDirection = 2;
        Target = WayPoint03;
        DepartureNodeNumber = 3;
    }

    private void OnTriggerEnter(Collider me)
    {
        if (me.gameObject.CompareTag("Player"))
        {
            PlayerIsOnBoard = true;
            if (Player != null)
            {
                // While on board, the player is parented to the platform, so moving
                // transform.position carries the player along; this needs Player to have been set
                // through SetConnectionToPlayer.
                Player.transform.parent = ThisTransform;
            }
            if (HasBeenCalled == 0)
            {
                HasBeenCalled = 1;
            }
        }
    }

    private void OnTriggerExit(Collider me)
    {
        if (me.gameObject.CompareTag("Player"))
        {
            PlayerIsOnBoard = false;
            if (Player != null)
            {
                // Leaving sets the player's parent to null, not to any parent it had before.
                Player.transform.parent = null;
            }
        }
    }
}
