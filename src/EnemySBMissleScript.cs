/*
 * A pooled enemy missile that flies straight along its local forward axis and hands itself back to
 * CentralControllerScript after a timed life or any collision. Configure is the entry point. The
 * first call only schedules an immediate unspawn, and later calls set up the display object, an 8
 * s lifetime and the move direction. If the object is inactive when configured, pendingStart
 * defers BeginLife to OnEnable. OnDisable stops all coroutines and movement, so a pending lifetime
 * timer never outlives a deactivation.
 */
using AgentDestruct;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySBMissleScript : MonoBehaviour
{
    Transform MainCameraTransform;

    public CentralControllerScript cc;
    public GameObject MCP;
    public EnemySBMissleDisplayObjectScript EnemySBMissleDisplayObjectScript;

    float TimeToDeactivation = 8f;
    Vector3 MoveDirection;

    bool FirstTimeThrough = true;

    Rigidbody rb; // Cache for initial sleep sync

    bool moving;

    float moveDelay;
    bool pendingStart;

    public void SetMCPConnection(GameObject MCP)
    {
        this.MCP = MCP;
    }


    public void SetCentralController(CentralControllerScript cc)
    {
        this.cc = cc;
    }


    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }


    void Start()
    {
        // On first activation, Start calls OnEnable a second time. BeginLife clears pendingStart,
        // so it cannot run twice.
        OnEnable();
    }

    void OnEnable()
    {
        if (rb == null) rb = GetComponent<Rigidbody>();

        if (rb)
        {
            rb.WakeUp();
        }

        if (pendingStart)
            BeginLife();
    }

    void CancelAllRepeatInvokes()

    {
        moving = false;

    }

    public void Configure(int Identity)
    {

        if (FirstTimeThrough)
        {
            FirstTimeThrough = false;
            // A zero lifetime makes the first configured instance unspawn after a zero-length
            // wait.
            TimeToDeactivation = 0f;
            if (isActiveAndEnabled) Deactivate();
            return;
        }
        else
                if (!FirstTimeThrough)
        {

            EnemySBMissleDisplayObjectScript.Configure(1); // Visible

            CancelAllRepeatInvokes();

            TimeToDeactivation = 8f; // set deactivation time

            MoveDirection = new Vector3(0, 0, .4f);


            if (isActiveAndEnabled)
            {
                BeginLife();
            }
            else
            {
                pendingStart = true;
            }


        }
    }


    void BeginLife()
    {
        pendingStart = false;
        Deactivate();
        // Movement waits 0.1 s after BeginLife; Update counts this down with Time.deltaTime.
        moveDelay = 0.1f;
        moving = true;
    }

    void Update()
    {
        if (!moving) return;

        if (moveDelay > 0f)
        {
            moveDelay -= Time.deltaTime;
            return;
        }

        MoveFunction();
    }

    void MoveFunction()
    {
        // Moves 0.4 along local z each frame, times the value LegacyTiming.Calls(0.05f) returns.
        transform.Translate(MoveDirection * LegacyTiming.Calls(0.05f), Space.Self);

        // Re-enforce 2D plane
        Vector3 pos = transform.position;
        pos.y = 0f;
        transform.position = pos;


    }


    void OnCollisionEnter(Collision c)
    {
        // Contact with a collider named CircDefenseDronePreFab unspawns the missile without
        // pushing bodies or spawning an effect. Any other contact first pushes rigidbodies within
        // radius 1 with power 10 and spawns effect 5.
        if (c.collider.name == "CircDefenseDronePreFab")
        {

            EnemySBMissleDisplayObjectScript.OnDisable();
            ShutDown();

        }

        else
        {


            EnemySBMissleDisplayObjectScript.OnDisable();
            Explode();
            cc.CreateMultiEffect(transform.position, transform.rotation, 5);
            ShutDown();


        }
    }




    float radius = 1f;
    float power = 10f;
    public void Explode()
    {
        Vector3 center = transform.position;

        // A rigidbody with several colliders inside the sphere receives the force once per
        // collider.
        foreach (Collider col in Physics.OverlapSphere(center, radius))
        {
            if (col && col.attachedRigidbody)
            {
                col.attachedRigidbody.AddExplosionForce(
                    power,
                    center,
                    radius,
                    3f   // optional lift
                );
            }
        }
    }

    public void Deactivate()
    {
        StartCoroutine(DeactivateRoutine());
    }

    IEnumerator DeactivateRoutine()
    {
        yield return new WaitForSeconds(TimeToDeactivation);
        ShutDown();
    }


    public void OnDisable()
    {
        if (rb) rb.Sleep();
        StopAllCoroutines();
        moving = false;

    }

    public void ShutDown()
    {
        cc.UnspawnEnemySBMissle(this.gameObject);
    }

}
