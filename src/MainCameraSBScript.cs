/*
 * Drives the camera through four stages. It first glides from ExtWayPoint01 to ExtWayPoint02, then
 * travels forward along z once StartAction is called. It can also slow gradually to a stop and
 * hand a death rotation to SBCamRotationPointScript. Update runs the intro, the forward move and
 * the slow-down in that order, each gated by its own flag. Finishing or skipping the intro sends
 * IntroIsDone to MCP.
 */
using UnityEngine;
using AgentDestruct;

public class MainCameraSBScript : MonoBehaviour
{
    float CameraForwardSpeed = .01f;
    bool CameraMovementIsActive;
    float GoalRange = .01f;


    Vector3 WayPoint01;
    Vector3 WayPoint02;
    public float IntroMoveSpeed;
    float Pos;

    public GameObject MCP;

    public Transform RotationPointTransform;
    public GameObject ExtWayPoint01;
    public GameObject ExtWayPoint02;

    public SBCamRotationPointScript SBCamRotationPointScript;
    bool introRunning;

    float CameraSlowDownPerCall = .0003f;
    bool slowingDown;
    public void SetCameraMovementSpeed(float ForwardSpeed)
    {
        CameraForwardSpeed = ForwardSpeed;
    }

    public void SlowToStop()
    {
        slowingDown = true;
    }

    void SlowDownMovement()
    {
        if (CameraForwardSpeed > 0f)
        {
            // Each frame lowers the speed by 0.0003 times LegacyTiming.Calls(0.01f), clamped at
            // zero. slowingDown stays set, so the speed stays at zero afterwards.
            CameraForwardSpeed = Mathf.Max(
                0f,
                CameraForwardSpeed - CameraSlowDownPerCall * LegacyTiming.Calls(0.01f)
            );
        }
        else if (CameraForwardSpeed <= 0f)
        {
            CameraForwardSpeed = 0f;
        }

    }

    void Awake()

    {
        // Both waypoint objects must be assigned before Awake, and their positions are copied only
        // once here.
        WayPoint01 = ExtWayPoint01.transform.position;
        WayPoint02 = ExtWayPoint02.transform.position;
        transform.position = WayPoint01;
        CameraMovementIsActive = false;
        introRunning = true;
    }


    void Update()
    {
        if (introRunning) IntroCameraMovement();
        if (CameraMovementIsActive)
        {
            MoveTheCamera();
        }

        if (slowingDown) SlowDownMovement();


    }


    public void StartAction()
    {

        CameraMovementIsActive = true;
    }


    void MoveTheCamera()
    {

        Vector3 PosShift = transform.position;
        PosShift.z += CameraForwardSpeed * LegacyTiming.Calls(0.01f);
        transform.position = PosShift;
    }
    public void StopMovement()
    {
        CameraMovementIsActive = false;
    }

    public void StartDeathRotation()
    {

        transform.parent = RotationPointTransform;
        SBCamRotationPointScript.BeginRotation();

    }

    void IntroCameraMovement()
    {
        transform.position = Vector3.Lerp(WayPoint01, WayPoint02, Pos);
        // With IntroMoveSpeed 1, Pos gains 0.01 per unit returned by Calls, so 100 units bring it
        // to 1.
        Pos += IntroMoveSpeed * 0.01f * LegacyTiming.Calls(0.01f);

        // Clamping Pos to 1 and snapping to WayPoint02 guarantees that the GoalRange test below
        // passes, so IntroIsDone is always sent.
        if (Pos >= 1f)
        {
            Pos = 1f;
            transform.position = WayPoint02;
        }

        if (Vector3.Distance(WayPoint02, transform.position) < GoalRange)
        {
            introRunning = false;

            MCP.SendMessage("IntroIsDone", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void SkipIntro()
    {
        // This guard stops IntroIsDone from being sent a second time if the intro has already
        // finished.
        if (!introRunning) return;

        introRunning = false;

        transform.position = WayPoint02;

        MCP.SendMessage("IntroIsDone", SendMessageOptions.DontRequireReceiver);
    }



}
