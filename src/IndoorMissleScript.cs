/*
 * The central controller pools these missiles. Configure wakes the rigidbody, sets a 5 s lifetime,
 * starts the timed shutdown and begins movement 0.1 s later. Any collision spawns effect type 1
 * and calls ShutDown, which sleeps the body, stops movement and timers, and hands the object back
 * through UnSpawnIndoorMissle.
 */
using UnityEngine;
using System.Collections;
using AgentDestruct;

// Indoor missile: flies straight forward, fries the player on contact and
// returns itself to the pool on impact or after its lifetime.
public class IndoorMissleScript : MonoBehaviour
{
    public CentralControllerScript cc;
    public GameObject MCP;
    public InDoorMissleDisplayScript InDoorMissleDisplayScript;
    public Transform MainCameraTransform;
    private bool IsMoving;
    private Rigidbody rb;

    /// <summary>
    /// The initial 8 s is replaced by 5 s in Configure before any timer starts.
    /// </summary>
    private float TimeToDeactivation = 8f;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        rb.Sleep();
    }

    public void SetMCPConnection(GameObject MCP)
    {
        this.MCP = MCP;
        MainCameraTransform = GameObject.Find("Camera").GetComponent<Transform>();
        this.InDoorMissleDisplayScript.SetLinkToCamera(MainCameraTransform);
    }

    public void SetCentralController(CentralControllerScript cc)
    {
        this.cc = cc;
    }

    private void CancelAllRepeatInvokes()
    {
        IsMoving = false;
        CancelInvoke("BeginMoving");
    }

    private void OnEnable()
    {
        UnityCompat.SetActiveRecursively(gameObject, true);
        if (rb == null)
        {
            rb = GetComponent<Rigidbody>();
        }
        rb.freezeRotation = true;
    }

    public void Configure(int Identity)
    {
        rb.WakeUp();
        TimeToDeactivation = 5f;
        // Starts the lifetime coroutine; ShutDown stops it when a collision comes first.
        Deactivate();
        // Clears any pending start left from an earlier use, so the 0.1 s delay begins again.
        CancelInvoke("BeginMoving");
        IsMoving = false;
        Invoke("BeginMoving", 0.1f);
    }

    private void BeginMoving()
    {
        IsMoving = true;
    }

    private void Update()
    {
        if (IsMoving == true)
        {
            MoveFunction();
        }
    }

    private void MoveFunction()
    {
        transform.Translate(Vector3.forward * (0.4f * LegacyTiming.Calls(0.05f)));
    }

    private void OnCollisionEnter(Collision c)
    {
        if (c.gameObject.tag == "Player")
        {
            MCP.BroadcastMessage("PlayerIsFried");
        }
        cc.CreateMultiEffect(transform.position, transform.rotation, 1);
        ShutDown();
    }

    public void Deactivate()
    {
        StartCoroutine(DeactivateRoutine());
    }

    private IEnumerator DeactivateRoutine()
    {
        yield return new WaitForSeconds(TimeToDeactivation);
        ShutDown();
    }

    private void OnDisable()
    {
        // Stops the lifetime coroutine when the object is disabled, so it cannot fire while the
        // missile sits in the pool.
        StopAllCoroutines();
    }

    public void ShutDown()
    {
        InDoorMissleDisplayScript.ShutDown();
        rb.Sleep();
        CancelAllRepeatInvokes();
        StopAllCoroutines();
        cc.UnSpawnIndoorMissle(gameObject);
    }
}
