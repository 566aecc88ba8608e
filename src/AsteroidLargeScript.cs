/*
 * Asteroid that may spin slowly and, when hit by a player bullet or the player ship, adds 120
 * points and breaks apart. ShutDown pushes nearby rigidbodies outward, asks the central controller
 * for effect 1 at its position, hides the renderer and deactivates the object. The scoreboard and
 * controller references must be set first, through the setters or the inspector, or the hit
 * handler fails.
 */
using AgentDestruct;
using UnityEngine;

public class AsteroidLargeScript : MonoBehaviour
{
    public CentralControllerScript CentralControllerScript;
    public GameObject MCP;
    public SBScoreBoardScript SBScoreBoardScript;
    public SBSoundPlayerScript SBSoundPlayerScript;
    private int OurPointValue = 120;
    public bool StartRotationEnabled;
    Vector3 RotatDir;
    float radius = 1f;
    float power = 20f;
    bool rotating;
    Renderer rend;

    void Awake()
    {
        rend = GetComponent<Renderer>();
        if (StartRotationEnabled)
        {
            // Each axis rate falls between -0.8 and 0.8, giving a slow tumble; without
            // StartRotationEnabled the asteroid never rotates.
            float xRot = Random.Range(-0.8f, 0.8f);
            float yRot = Random.Range(-0.8f, 0.8f);
            float zRot = Random.Range(-0.8f, 0.8f);
            RotatDir = new Vector3(xRot, yRot, zRot);
            rotating = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (rotating)
        {
            RotationFunction();
        }
    }

    void RotationFunction()
    {
        transform.Rotate(RotatDir * (LegacyTiming.RotateScale(0.05f) * Time.deltaTime));
    }

    public void SetCentralControllerConnection(CentralControllerScript Incoming)
    {
        this.CentralControllerScript = Incoming;
    }

    public void SetScoreBoardScriptConnection(SBScoreBoardScript Incoming)
    {
        this.SBScoreBoardScript = Incoming;
    }

    void OnCollisionEnter(Collision c)
    {
        // Unlike the small asteroid, ramming this one with the player ship also scores.
        if (c.gameObject.tag == "PlayerBullet" || c.gameObject.tag == "Player")
        {
            this.SBScoreBoardScript.AddToScore(OurPointValue);
            ShutDown();
        }
    }

    public void ShutDown()
    {
        Explode();
        this.CentralControllerScript.CreateMultiEffect(transform.position, transform.rotation, 1);
        if (rend) rend.enabled = false;
        gameObject.SetActive(false);
    }

    void Explode()
    {
        Vector3 explosionPos = transform.position;
        // Pushes every rigidbody within 1 unit with force 20 and an upward modifier of 3.
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            if (hit && hit.attachedRigidbody)
            {
                // A one-shot impulse with no per-frame timing value, so
                // Time.deltaTime scaling is intentionally not applied here.
                hit.attachedRigidbody.AddExplosionForce(power, explosionPos, radius, 3.0F);
            }
        }
    }
}
