/*
 * A tumbling cube that scores OurPointValue when a PlayerBullet hits it, then deactivates itself.
 * Awake picks a random rotation vector, and Update applies it every frame. The bullet path spawns
 * effect 3 before ShutDown, which also pushes nearby rigidbodies, spawns effect 1 and hides the
 * renderer. ShutDown is public, so calling it directly removes the cube with no score.
 */
using AgentDestruct;
using UnityEngine;

public class MysteryCubeScript : MonoBehaviour
{
    public CentralControllerScript CentralControllerScript;
    public GameObject MCP;
    public SBScoreBoardScript SBScoreBoardScript;
    public SBSoundPlayerScript SBSoundPlayerScript;
    int OurPointValue = 500;
    float radius = 1f;
    float power = 20f;

    Vector3 RotatDir;
    bool rotating;

    Renderer rend;

    private void Awake()
    {
        rend = GetComponent<Renderer>();
        // Random.Range with ints excludes the upper bound, so each axis rate is a whole number
        // from -96 to 95. Any axis can be zero.
        float x_dir_value = UnityEngine.Random.Range(-96, 96);
        float y_dir_value = UnityEngine.Random.Range(-96, 96);
        float z_dir_value = UnityEngine.Random.Range(-96, 96);
        RotatDir = new Vector3(x_dir_value, y_dir_value, z_dir_value);
        rotating = true;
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
        if (c.gameObject.tag == "PlayerBullet")
        {
            SBScoreBoardScript.AddToScore(OurPointValue);

            CentralControllerScript.CreateMultiEffect(transform.position, transform.rotation, 3);
            ShutDown();
        }
    }

    public void ShutDown()
    {
        Explode();

        CentralControllerScript.CreateMultiEffect(transform.position, transform.rotation, 1);
        // The renderer is hidden before deactivation, and the null check lets a cube without a
        // Renderer shut down too.
        if (rend) { rend.enabled = false; }
        this.gameObject.SetActive(false);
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
