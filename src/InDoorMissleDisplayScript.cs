using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a sprite-sheet animation that keeps facing the camera. Contact with a Player-tagged
/// collider broadcasts PlayerHasDied to MCP.
/// </summary>
public class InDoorMissleDisplayScript : MonoBehaviour
{
    private Vector2[] uvs = new Vector2[4];
    public float UserChosenCycleSpeed = 0.25f;
    public int ChosenSequence = 1;
    //-----------------
    private Mesh mesh;
    private MeshFilter ThisMeshFilter;
    private Renderer rend;
    private int EndFrame = 8;
    private int AnimationStep = 1;
    private float CycleSpeed = 0.1f;
    private int PassNumber = 1;
    private bool HasRunBefore = false;

    public Transform MainCameraTransform;
    private bool MainCameraFound = false;
    public GameObject MCP;

    // Use this for initialization
    void Awake()
    {
        // Start () is called too late and is not called each time SetActive(true) is called
        rend = GetComponent<Renderer>();
    }
    void OnEnable()
    {
        // Unity calls Start only once, so it is called again here to restart the animation each
        // time the object is re-enabled. Awake caches the Renderer because OnEnable runs before
        // Start.
        Start();
    }
    public void SetLinkToCamera(Transform CameraLink)
    {
        MainCameraTransform = CameraLink;
        MainCameraFound = true;
    }

    public void ShutDown()
    {
        // While the step is above EndFrame, CycleUVs neither advances nor redraws, so the current
        // frame stays on screen.
        AnimationStep = 64;// to end the animation
    }

    private void LateUpdate()
    {
        if (MainCameraFound)
        {
            transform.LookAt(MainCameraTransform);
        }
    }

    public void SetMCPConnection(GameObject Incoming)
    {
        MCP = Incoming;
        // The camera link is made after a delay and retried at the same delay until an object
        // named "Camera" exists. SetLinkToCamera links at once instead.
        Invoke("LinkToMainCamera", AgentDestruct.PortSettings.Instance.linkRetryDelaySeconds);
    }

    private void LinkToMainCamera()
    {
        // Run on a delay (Invoke) to give Camera time to load
        GameObject InCam = GameObject.Find("Camera");
        if (InCam == null)
        {
            Invoke("LinkToMainCamera", AgentDestruct.PortSettings.Instance.linkRetryDelaySeconds);
            return;
        }
        MainCameraTransform = InCam.GetComponent<Transform>();
        MainCameraFound = true;
    }
    public void Start()
    {

        rend.enabled = false;	//switch off the UV sheets, so they aren't seen prior to the animation.

        // This overrides the Inspector value on every enable.
        UserChosenCycleSpeed = 0.05f;
        AnimationStart();
        rend.enabled = true;


    }
    private void AnimationStart()
    {
        SetupAnimation();
        // Any earlier CycleUVs chain is stopped, so OnEnable's call and the engine's own Start
        // leave one chain running.
        StopAllCoroutines();

        if (HasRunBefore)
        {
            rend.enabled = true;	// turn back on after being hidden deliberately
        }
        else if (!HasRunBefore)
        {
            HasRunBefore = true;
        }

        StartCoroutine(CycleUVs());
    }
    void OnTriggerEnter(Collider c)
    {
        if(c.gameObject.tag == "Player")
        {
            // MCP must already be set through SetMCPConnection before any contact. The message is
            // sent with default options, so it needs a receiver.
            MCP.BroadcastMessage("PlayerHasDied");
        }
    }
    private void SelectSequence()
    {

        // Sequence numbers outside 1 to 8 leave the current step and end frame unchanged.
        if (ChosenSequence >= 1 && ChosenSequence <= 8)
        {
            AgentDestruct.UVSheet.SequenceRange(ChosenSequence, out AnimationStep, out EndFrame);
        }
    }
    private void SetupAnimation()
    {
        rend.enabled = false;	//switches off animation, to stop it being rendered at the origin, before 2nd pass.
        ThisMeshFilter = GetComponent<MeshFilter>();
        mesh = ThisMeshFilter.mesh;
        SelectSequence();
    }

    private void ReStartCycle()
    {
        StartCoroutine(CycleUVs());

    }

    IEnumerator CycleUVs()
    {
        switch (PassNumber)
        {
            case 1: //do one pass with UserChosenCycleSpeed = 0 to cycle through the frame list once. essentially a cache load.
                CycleSpeed = 0;
                PassNumber += 1;
                break;
            case 2:
                CycleSpeed = UserChosenCycleSpeed;
                break;
            case 3:
                // not meant to be reached
                // these lines are for lower case "3" where the cycling is meant to stop
                break;
        }

        // Pass 1 waits zero seconds. Later passes wait UserChosenCycleSpeed, which is 0.05 s after
        // Start.
        yield return new WaitForSeconds(CycleSpeed);                //this affects the display speed
        if (AnimationStep < EndFrame)
        {
            AnimationStep += 1;
            DisplayFrame();
            rend.enabled = true;    // Turn render back on after restarting 
        }
        else if (AnimationStep == EndFrame)
        {
            // Reloading the range sends the step back to the start of the sequence, so the
            // animation loops.
            SelectSequence();
            DisplayFrame();
            rend.enabled = true;    // Turn render back on after restarting 
        }

        // Each pass starts a fresh coroutine. The chain ends only when coroutines are stopped.
        ReStartCycle();
    }

    void DisplayFrame()
    {
        AgentDestruct.UVSheet.Apply(mesh, AnimationStep);
    }
}
