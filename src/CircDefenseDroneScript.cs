/*
 * A stationary drone that wakes when the player ship comes within ActivationDistance, turns toward
 * it, then thrusts forward and fires missiles through CentralControllerScript. A once-a-second
 * distance check starts a coroutine. After TimeBetweenTrackings, that coroutine captures the
 * direction to the player and sets tracking, and Update then runs RotateToFacePlayer as many times
 * as the FixedStepper reports. Each shot stops tracking and restarts the coroutine, so the aim is
 * re-captured and the turn starts over. Player contact disables the drone and frees its rigidbody,
 * and enough PlayerBullet hits score it and deactivate it.
 */
using AgentDestruct;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CircDefenseDroneScript : MonoBehaviour
{
    public Transform PlayerShip;
    public SBScoreBoardScript SBScoreBoardScript;
    public GameObject BulletGenerationPoint;
    public CentralControllerScript CentralControllerScript;
    public SBSoundPlayerScript SBSoundPlayerScript;


    public int OurPointValue = 500;
    public float ThrustForce = 10f;
    public float ActivationDistance = 30f;
    public int NumbersOfHitsToDestroy = 2;

    bool PlayerInDistance;
    int NumberOfImpacts;
    bool ShipIsActive = true;

    public bool IsFiringEnabled = true;
    bool FiringIsLocked;
    public float TimeBetweenFirings = 0.5f;
    public float RotationIncrementPerCall = 0.003f;
    public float TimeBetweenTrackings = 0.1f;

    public SB01MCPScript SB01MCPScript;

    public GameObject ActualModelObject;


    Transform PlayerTransform;
    Transform ThisTransform;

    float SLERPPOS;
    Quaternion RotationDifference;

    Rigidbody rb;

    bool tracking;

    FixedStepper stepper = new FixedStepper(0.1f);


    private void Awake()
    {

        ThisTransform = transform;
        rb = GetComponent<Rigidbody>();
        // The first check runs almost at once, so PlayerShip must already be linked, for example
        // through SetMCPScriptConnection.
        InvokeRepeating("CheckDistance", 0.00001f, 1f);
        GameObject sbso = GameObject.Find("SBSoundPlayer");
        if (sbso) { SBSoundPlayerScript = sbso.GetComponent<SBSoundPlayerScript>(); }
    }

    public void SetScoreBoardScriptConnection(SBScoreBoardScript Incoming)
    {
        SBScoreBoardScript = Incoming;
    }


    public void SetMCPScriptConnection(SB01MCPScript Incoming)
    {
        SB01MCPScript = Incoming;
        PlayerShip = SB01MCPScript.SendPlayerShipLink();
    }


    public void SetCentralControllerConnection(CentralControllerScript Incoming)
    {
        CentralControllerScript = Incoming;
    }
    void CheckDistance()
    {

        if (Vector3.Distance(PlayerShip.position, transform.position) < ActivationDistance)
        {
            BeginTargetTracking();
            // Stops the repeating check, so tracking begins only once from here; later restarts
            // come from the firing path.
            CancelInvoke("CheckDistance");
        }
    }

    public void BeginTargetTracking()
    {
        StartCoroutine(BeginTargetTrackingRoutine());
    }


    IEnumerator BeginTargetTrackingRoutine()
    {
        if (ShipIsActive)
        {
            yield return new WaitForSeconds(TimeBetweenTrackings);

            SLERPPOS = 0;
            // The target is a snapshot. It does not follow the player's later movement until
            // tracking restarts and captures a new one.
            RotationDifference = Quaternion.LookRotation(PlayerShip.position - ThisTransform.position);
            stepper = new FixedStepper(0.1f);
            tracking = true;



        }
    }

    void ResetFiringFlag()
    {
        FiringIsLocked = false;
    }

    void Update()
    {
        if (!tracking) return;

        // Advance simulation in fixed steps
        int calls = stepper.Advance(Time.deltaTime);
        // The tracking test inside the loop drops leftover steps once a shot or retreat clears the
        // flag.
        for (int i = 0; i < calls && tracking; i++)
        {
            RotateToFacePlayer();
        }
    }

    void RotateToFacePlayer()
    {
        if (ShipIsActive)
        {

            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, RotationDifference, SLERPPOS);
            // The Slerp fraction grows by RotationIncrementPerCall on each call. With 0.003 it
            // passes 0.15 after about 50 calls, and only then do thrust and firing start.
            SLERPPOS += RotationIncrementPerCall;

            if (SLERPPOS > 0.15f)
            {
                rb.AddRelativeForce(0f, 0f, ThrustForce);

                if (IsFiringEnabled)
                {
                    if (!FiringIsLocked)
                    {
                        // Fires only while the player is at a lower z than the drone.
                        // FiringIsLocked then blocks further shots for TimeBetweenFirings.
                        if (PlayerShip.position.z < ThisTransform.position.z)
                        {
                            CentralControllerScript.CreateAASoundPlayer(ThisTransform.position, ThisTransform.rotation, 5);
                            CentralControllerScript.CreateEnemySBMissle(BulletGenerationPoint.transform.position, ThisTransform.rotation, 14);
                            tracking = false;
                            FiringIsLocked = true;
                            Invoke("ResetFiringFlag", TimeBetweenFirings);
                            BeginTargetTracking();
                            return;
                        }// end if enemy is under player
                        else if (PlayerShip.position.z > ThisTransform.position.z)
                        {
                            // Once the player is past the drone in z, tracking ends and firing is
                            // switched off for good. At equal z neither branch runs and tracking
                            // continues.
                            tracking = false;
                            StopAllCoroutines();
                            IsFiringEnabled = false;
                            return;
                        }// end if enemy is over player
                    }
                }

            }
        }
    }

    void OnCollisionEnter(Collision c)
    {

        if (c.gameObject.tag == "Player")
        {
            IsFiringEnabled = false;
            ShipIsActive = false;
            // Dropping all constraints lets the rigidbody tumble from the impact.
            // RotateToFacePlayer now does nothing because ShipIsActive is false.
            rb.constraints = RigidbodyConstraints.None;
            return;
        }

        if (c.gameObject.tag == "PlayerBullet")
        {

            NumberOfImpacts++;

            CentralControllerScript.CreateAASoundPlayer(transform.position, transform.rotation, 6);

            // With the default of 2, the first bullet only plays sound 6, and the second scores
            // OurPointValue and shuts the drone down.
            if (NumberOfImpacts >= NumbersOfHitsToDestroy)
            {
                SBScoreBoardScript.AddToScore(OurPointValue);

                ShipIsActive = false;

                Renderer rend = ActualModelObject.GetComponent<Renderer>();

                if (rend) { rend.enabled = false; }

                tracking = false;
                StopAllCoroutines();

                ShutDown();
                return;
            }

        }

    }



    public void ShutDown()
    {
        CancelInvoke("CheckDistance");
        tracking = false;
        IsFiringEnabled = false;

        CentralControllerScript.CreateMultiEffect(transform.position, transform.rotation, 1);

        this.gameObject.SetActive(false);
    }



}
