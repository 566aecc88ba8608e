/*
 * Turret behaviour for a robot: once given the player, it waits a random 0 to 3 s, then keeps
 * turning toward the player and fires at a fixed interval. Aiming is renewed every
 * TargetingInterval seconds through an Invoke chain, and the turn itself runs in fixed 0.1 s steps
 * from Update. Each shot requests sound player 7 and indoor missile 1 from the central controller,
 * so that reference must be set before firing starts.
 */
using System.Collections;
using AgentDestruct;
using UnityEngine;

public class DefenseRobotRotationFireScript : MonoBehaviour
{
    public float FiringDistance = 16;
    public float TargetingInterval = 2f;
    public float RotationIncrementPerCall = .02f;
    public AudioClip IntruderInRange;
    public AudioClip IntruderDetected;
    public AudioClip DestroyWord;
    public float TimeBetweenFiring = 6f;

    public GameObject Player;
    public GameObject BulletGenerationPoint;
    public CentralControllerScript CentralControllerScript;
    private float PitchRangeTop = 1.8f;
    private float PitchRangeBottom = 1f;

    Transform PlayerTransform;
    float SLERPPOS;
    Quaternion RotationDifference;
    float RobotYPos;
    Vector3 PlayerLocationModded;
    float RandomStartTime;

    const float RotateInterval = 0.1f;
    FixedStepper rotateStepper = new FixedStepper(RotateInterval);
    bool rotating;

    AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayIntruderInRange()
    {
        if (audioSource != null)
            audioSource.PlayOneShot(IntruderInRange);
    }
    public void PlayIntruderDetected()
    {
        if (audioSource != null)
            audioSource.PlayOneShot(IntruderDetected);
    }
    public void PlayDestroy()
    {
        if (audioSource != null)
            audioSource.PlayOneShot(DestroyWord);
    }

    // Use this for initialization
    void Start()
    {
        RobotYPos = transform.position.y;
        RandomStartTime = Random.Range(0f, 3f);
    }

    public void SetCentralControllerConnection(CentralControllerScript Incoming)
    {
        this.CentralControllerScript = Incoming;
    }

    public void SetConnectionToPlayer(GameObject player)
    {
        StartCoroutine(SetConnectionToPlayerRoutine(player));
    }

    IEnumerator SetConnectionToPlayerRoutine(GameObject player)
    {
        this.Player = player;
        this.PlayerTransform = player.transform;
        yield return new WaitForSeconds(RandomStartTime);
        BeginTargetTracking();
        // The first shot comes TimeBetweenFiring seconds after tracking begins, then repeats at
        // that spacing.
        InvokeRepeating("FireWeapon", TimeBetweenFiring, TimeBetweenFiring);
    }

    public void BeginTargetTracking()
    {
        PlayerLocationModded = PlayerTransform.position;
        // Aiming at the height recorded in Start keeps the look direction level while the robot
        // stays at that height, so it only turns about its vertical axis.
        PlayerLocationModded.y = RobotYPos;
        RotationDifference = Quaternion.LookRotation(PlayerLocationModded - transform.position);
        rotating = true;
        rotateStepper = new FixedStepper(RotateInterval);
        // TargetAgain calls back into this method, so re-aiming repeats every TargetingInterval
        // seconds, 2 by default.
        Invoke("TargetAgain", TargetingInterval);
    }

    public void TargetAgain()
    {
        rotating = false;
        BeginTargetTracking();
    }

    public void FireWeapon()
    {
        CentralControllerScript.CreateAASoundPlayer(transform.position, transform.rotation, 7);
        CentralControllerScript.CreateIndoorMissle(BulletGenerationPoint.transform.position, BulletGenerationPoint.transform.rotation, 1);
    }

    void Update()
    {
        if (rotating)
        {
            for (int due = rotateStepper.Advance(Time.deltaTime); due > 0 && rotating; due--)
            {
                RotateToFacePlayer();
            }
        }
    }

    public void RotateToFacePlayer()
    {
        transform.rotation = Quaternion.Slerp(transform.rotation, RotationDifference, SLERPPOS);
        // SLERPPOS is not reset between re-aims, so it keeps growing by 0.02 per step; after 50
        // steps, about 5 s, it reaches 1 and each step sets the rotation straight to
        // RotationDifference.
        SLERPPOS += RotationIncrementPerCall;
    }

}
