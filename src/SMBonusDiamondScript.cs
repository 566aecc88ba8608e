/*
 * A bonus pickup that spins about its vertical axis from a random starting angle. When the player
 * enters its trigger, it adds 100 points, rumbles, spawns effect type 6 at RisingStarsSpawnPoint
 * and deactivates itself. The central controller and score board arrive through the two connection
 * handlers, which Egypt01MCP's DelayedLaunch sends to objects tagged Bonus.
 */
using UnityEngine;
using AgentDestruct;

// Spinning bonus diamond: adds its point value when the player touches it.
public class SMBonusDiamondScript : MonoBehaviour
{
    public CentralControllerScript CentralControllerScript;
    public GameObject MCP;
    public ScoreBoardScript ScoreBoardScript;
    public SBSoundPlayerScript SBSoundPlayerScript;
    private int OurPointValue = 100;
    private float radius = 1f;
    private float power = 20f;
    public Transform RisingStarsSpawnPoint;

    private Vector3 RotatDir;
    private bool Rotating;

    private void Awake()
    {
        RotatDir = new Vector3(0f, 160f, 0f);
        // Each diamond starts at a random angle, and spinning begins 0.1 s later through
        // BeginRotation.
        transform.Rotate(0f, UnityEngine.Random.Range(0f, 360f), 0f);
        Invoke("BeginRotation", 0.1f);
    }

    private void BeginRotation()
    {
        Rotating = true;
    }

    private void Update()
    {
        if (Rotating)
        {
            transform.Rotate(RotatDir * (LegacyTiming.RotateScale(0.05f) * Time.deltaTime));
        }
    }

    public void SetCentralControllerConnection(CentralControllerScript Incoming)
    {
        this.CentralControllerScript = Incoming;
    }

    public void SetScoreBoardScriptConnection(ScoreBoardScript Incoming)
    {
        this.ScoreBoardScript = Incoming;
    }

    private void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "Player")
        {
            // The points go through AddToScore, so the board's score, which SaveStats reads back,
            // includes them.
            ScoreBoardScript.AddToScore(OurPointValue);
            ShutDownFromPlayerHit();
        }
    }

    private void ShutDownFromNonPlayerHit()
    {
        Explode();
        CentralControllerScript.CreateMultiEffect(transform.position, transform.rotation, 1);
        UnityCompat.SetActiveRecursively(gameObject, false);
    }

    private void ShutDownFromPlayerHit()
    {
        Rumble.Play(RumbleEvent.BonusPickup);
        CentralControllerScript.CreateMultiEffect(RisingStarsSpawnPoint.position, RisingStarsSpawnPoint.rotation, 6);
        // Deactivating the whole hierarchy stops further triggers, so each diamond scores only
        // once.
        UnityCompat.SetActiveRecursively(gameObject, false);
    }

    private void Explode()
    {
        Vector3 explosionPos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            if (hit != null && hit.attachedRigidbody != null)
            {
                hit.attachedRigidbody.AddExplosionForce(power, explosionPos, radius, 3f);
            }
        }
    }
}
