/*
 * A spinning pickup that awards points when the player ship touches it. Awake gives it a random
 * starting yaw, and Update spins it about Y each frame. A Player collision adds OurPointValue and
 * runs the burst, sound and rumble shutdown. Outside callers can instead use
 * ShutDownFromNonPlayerHit, which pushes nearby rigidbodies and spawns an effect but gives no
 * score. Both paths deactivate the whole object hierarchy.
 */
using AgentDestruct;
using UnityEngine;

public class BonusDiamondScript : MonoBehaviour
{
    public CentralControllerScript CentralControllerScript;
    public GameObject MCP;
    public SBScoreBoardScript SBScoreBoardScript;
    public SBSoundPlayerScript SBSoundPlayerScript;

    private int OurPointValue = 100;
    private float radius = 1f;
    private float power = 20f;

    [SerializeField] private int burstCount = 28;
    [SerializeField] private float burstSpeed = 3f;
    [SerializeField] private float burstLifetime = 0.6f;
    [SerializeField] private float burstParticleSize = 0.18f;

    Vector3 RotatDir;
    bool rotating;

    Renderer rend;

    private void Awake()
    {
        rend = GetComponent<Renderer>();
        RotatDir = new Vector3(0, 160, 0);
        rotating = true;
        // The random start angle keeps several diamonds placed together from turning in step.
        transform.Rotate(0f, Random.Range(0f, 360f), 0f);
        this.enabled = true;
    }

    private void Update()
    {
        if (rotating)
        {
            RotationFunction();
        }

    }

    void RotationFunction()
    {
        // Turns 160 degrees per second about Y, times whatever LegacyTiming.RotateScale(0.05f)
        // returns.
        transform.Rotate(RotatDir * (LegacyTiming.RotateScale(0.05f) * Time.deltaTime));
    }



    public void SetCentralControllerConnection(CentralControllerScript Incoming)
    {
        CentralControllerScript = Incoming;

    }

    public void SetScoreBoardScriptConnection(SBScoreBoardScript Incoming)
    {
        SBScoreBoardScript = Incoming;
    }

    void OnCollisionEnter(Collision c)
    {
        if (c.gameObject.tag == "Player")
        {
            // Score is added before shutdown, so the scoreboard link must already be set through
            // SetScoreBoardScriptConnection or the inspector.
            SBScoreBoardScript.AddToScore(OurPointValue);
            ShutDownFromPlayerHit();
        }
    }


    /// <summary>
    /// Gives no score. Explode pushes rigidbodies within radius 1 with power 20 before the effect
    /// spawns.
    /// </summary>
    public void ShutDownFromNonPlayerHit()
    {
        Explode();
        CentralControllerScript.CreateMultiEffect(transform.position, transform.rotation, 1);


        UnityCompat.SetActiveRecursively(this.gameObject, false);
    }

    public void ShutDownFromPlayerHit()
    {
        PickupBurst.Spawn(transform.position, burstCount, burstSpeed,
                          burstLifetime, burstParticleSize);
        CentralControllerScript.CreateAASoundPlayer(transform.position, transform.rotation, 10);
        Rumble.Play(RumbleEvent.BonusPickup);
        UnityCompat.SetActiveRecursively(this.gameObject, false);
    }




    void Explode()
    {
        Vector3 center = transform.position;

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

}
