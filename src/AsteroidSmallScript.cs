/*
 * Small asteroid that always tumbles and, when a player bullet hits it, adds 200 points and breaks
 * apart the same way as the large one: explosion push, effect 1 from the central controller,
 * renderer hidden, object deactivated.
 */
using AgentDestruct;
using UnityEngine;

public class AsteroidSmallScript : MonoBehaviour
{
    public CentralControllerScript CentralControllerScript;
    public GameObject MCP;
    public SBScoreBoardScript SBScoreBoardScript;
    public SBSoundPlayerScript SBSoundPlayerScript;
    private int OurPointValue = 200;
    Vector3 RotatDir;
    float radius = 1f;
    float power = 20f;
    bool rotating;
    Renderer rend;

    void Awake()
    {
        rend = GetComponent<Renderer>();
        // Integer arguments pick Unity's int overload, whose upper bound is excluded, so each axis
        // gets a whole value from -32 to 31; that is up to forty times the large asteroid's range,
        // so it spins far faster.
        float xRot = Random.Range(-32, 32);
        float yRot = Random.Range(-32, 32);
        float zRot = Random.Range(-32, 32);
        RotatDir = new Vector3(xRot, yRot, zRot);
        rotating = true;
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
        // Only bullets score here; contact with the player ship is ignored by this handler.
        if (c.gameObject.tag == "PlayerBullet")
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
        // Radius 1, force 20 and upward modifier 3 match the large asteroid.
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
