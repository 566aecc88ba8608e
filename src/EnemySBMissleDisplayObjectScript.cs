using AgentDestruct;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Camera-facing quad that animates by stepping UV frames through UVSheet. It stays hidden until
/// Configure makes it visible.
/// </summary>
public class EnemySBMissleDisplayObjectScript : MonoBehaviour
{

    Transform MainCameraTransform;
    int VisibilityFlag;

    bool IsVisible = true;
    float TimeToDeactivation = 8f;
    Vector2[] uvs = new Vector2[4];

    Mesh mesh;
    MeshFilter ThisMeshFilter;
    public float UserChosenCycleSpeed = 0.25f;
    int ChosenSequence = 1; // used by .Configure, defines animation type
    int EndFrame = 8; // temporary value as frame, will be defined by configurator script
    int AnimationStep = 1; // start value for all animations - frames do not start from 1, this is just a counting system
    float CycleSpeed = 0.1f; // cycle speed entry point seed ONLY - NOT the public inspector entry for cycle speed

    bool HasRunBefore;

    int PassNumber = 1;

    bool FaceCamera; // This is set using the Configure 

    Renderer rend;

    void CacheCamera()
    {
        // The camera is found by object name. If it is not found, the quad simply does not turn.
        GameObject cam = GameObject.Find("Camera");
        if (cam)
        {
            MainCameraTransform = cam.GetComponent<Transform>();
        }
    }



    public void OnDisable()
    {
        if (rend)
        {
            rend.enabled = false;

        }
        StopAllCoroutines();
    }

    void Awake()
    {
        rend = GetComponent<Renderer>(); // find the renderer class reference
        rend.enabled = false;
        CacheCamera();

    }

    void LateUpdate()
    {

        if (FaceCamera)
        {
            if (MainCameraTransform)
            {
                // Done in LateUpdate so the quad faces the camera after every Update has moved it.
                transform.LookAt(MainCameraTransform);
            }

        }
    }
    void Start()
    {
        // Re-running OnEnable in Start caches a camera that may not have existed at the first
        // enable.
        OnEnable();
    }

    void OnEnable()
    {
        CacheCamera();
        if (rend == null)
        {
            rend = GetComponent<Renderer>();
        }
        rend.enabled = false;
        IsVisible = false;
    }

    public void MakeVisible()
    {
        rend.enabled = true;
        IsVisible = true;
    }

    public void Configure(int Identity)
    {
        // With the flag at 1, only the second branch below runs. It raises the flag to 2, so
        // neither branch runs again in this call.
        VisibilityFlag = 1; // Make this alway visible
        this.FaceCamera = true; // Alway CameraFace
        UserChosenCycleSpeed = .05f;
        ChosenSequence = 7;
        TimeToDeactivation = 8f;
        // AnimationStart stops earlier loops and timers, this Deactivate's included, and starts
        // the one 8 s timer that ends in ShutDown.
        Deactivate();
        AnimationStart();

        if (VisibilityFlag == 0)
        {
            rend.enabled = false;
            IsVisible = false;
            VisibilityFlag++;
            ShutDown();

        }

        if (VisibilityFlag == 1)
        {
            rend.enabled = true;
            IsVisible = true;
            MakeVisible();
            VisibilityFlag++;
        }
    }

    private void AnimationStart()
    {
        SetupAnimation();

        StopAllCoroutines();


        if (HasRunBefore)
        {
            rend.enabled = true;
        }
        else
if (!HasRunBefore)
        {
            HasRunBefore = true;
        }

        StartCoroutine(CycleUVs());
        StartCoroutine(DeactivateRoutine());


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

    public void ShutDown()
    {
        StopAllCoroutines();
        // Animation coroutines stop, so the last shown frame stays. 64 is the top of the range
        // DisplayFrame accepts.
        AnimationStep = 64;

    }

    void SetupAnimation()
    {

        rend.enabled = false;

        ThisMeshFilter = GetComponent<MeshFilter>();
        // MeshFilter.mesh gives this object its own mesh copy, so UV changes do not spread to
        // others sharing the mesh.
        mesh = ThisMeshFilter.mesh;

        SequenceStartEnd(out AnimationStep, out EndFrame);
    }

    void SequenceStartEnd(out int startStep, out int endStep)
    {
        UVSheet.SequenceRange(ChosenSequence, out startStep, out endStep);
    }

    IEnumerator CycleUVs()
    {
        while (true)
        {
            switch (PassNumber)
            {
                case 1:
                    {
                        CycleSpeed = 0f; //This is because 1st object is missed, not shown

                        // Pass 1 waits 0 s once; every later pass waits UserChosenCycleSpeed. Case
                        // 3 is never reached because PassNumber stops at 2.
                        PassNumber++;

                        break;
                    }

                case 2:
                    {
                        CycleSpeed = UserChosenCycleSpeed;

                        break;
                    }
                case 3:
                    { // this case would be only for a different animation type not used here

                        break;
                    }
            }

            yield return new WaitForSeconds(CycleSpeed);


            if (AnimationStep < EndFrame)
            {
                AnimationStep++;
                DisplayFrame();
                rend.enabled = true;
            }
            else
                    if (AnimationStep == EndFrame)
            {

                // On reaching EndFrame, the sequence wraps back to its start frame and loops until
                // ShutDown.
                SequenceStartEnd(out AnimationStep, out EndFrame);
                DisplayFrame();
                rend.enabled = true;

            }


        }

    }

    void DisplayFrame()
    {
        // Steps outside 1 to 64 are not drawn.
        if (AnimationStep >= 1 && AnimationStep <= 64)
        {
            UVSheet.Apply(mesh, AnimationStep);
        }


    }

}
