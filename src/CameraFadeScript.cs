/*
 * Fades a renderer that is fitted to the camera between opaque and transparent by moving a
 * position between 0 and 1 and writing the material alpha as Lerp(1, 0, position). Start fits the
 * plane, registers a pending scene fade-in with ScreenTransition and begins a fade-in. After that,
 * Update moves the position one step per frame in the current mode. The public fade methods set
 * the step size from a duration and switch the mode. Both fade-outs also close any pending scene
 * fade-in, and the full fade-out also tells ScreenTransition how long it will take. EndSceneFadeIn
 * makes sure the completion call reaches ScreenTransition at most once, and this includes the call
 * made on destroy.
 */
using UnityEngine;
using AgentDestruct;

public class CameraFadeScript : MonoBehaviour
{
    /// <summary>
    /// At position 0 the material is fully opaque (alpha 1), and at position 1 it is fully
    /// transparent (alpha 0).
    /// </summary>
    private float LERP01Pos = 0.0f;
    private float Lerp01Interval = 0.033f; // seconds
    /// <summary>
    /// Every fade call replaces this with 0.03584 / timer. For example, the FadeInAllVideo(2) call
    /// in Start gives 0.01792.
    /// </summary>
    private float Lerp01Increment = 0.003f;
    private FadeMode mode = FadeMode.None;
    private Renderer fadeRenderer;
    private Camera fitCamera;
    /// <summary>
    /// A real camera aspect is never -1, so the first FitToCamera call always fits the plane.
    /// </summary>
    private float lastFitAspect = -1.0f;
    /// <summary>
    /// True from Start until EndSceneFadeIn runs. It controls whether progress reports are sent and
    /// makes sure completion is reported only once.
    /// </summary>
    private bool sceneFadeInPending;

    private void Awake()
    {
        fadeRenderer = GetComponent<Renderer>();
    }

    private void Start()
    {
        if (fadeRenderer != null)
        {
            fadeRenderer.enabled = true;
        }

        FitToCamera();
        // The flag is set before the registration, so whichever of a later fade, the end of the
        // fade-in or OnDestroy comes first completes the registration.
        sceneFadeInPending = true;
        ScreenTransition.RegisterSceneFadeIn();
        // The fade-in starts from position 0 with a step of 0.01792. If LegacyTiming.Calls returns
        // 1 each frame, it needs ceil(1 / 0.01792) = 56 steps to reach 1.
        FadeInAllVideo(2);
    }

    private void EndSceneFadeIn()
    {
        if (!sceneFadeInPending)
        {
            return;
        }
        sceneFadeInPending = false;
        ScreenTransition.CompleteSceneFadeIn();
    }

    private void OnDestroy()
    {
        EndSceneFadeIn();
    }

    /// <summary>
    /// Stops at position 0.4 instead of 0, which leaves the alpha at Lerp(1, 0, 0.4) = 0.6. It does
    /// not notify ScreenTransition that a fade-out has begun.
    /// </summary>
    public void FadeOutVideoHalfWay(float timer)
    {
        Lerp01Increment = 0.03584f / timer;
        mode = FadeMode.FadeOutHalfWay;
        EndSceneFadeIn();
    }

    public void FadeInAllVideo(float timer)
    {
        Lerp01Increment = 0.03584f / (timer);
        mode = FadeMode.FadeIn;
    }

    public void FadeOutAllVideo(float timer)
    {
        Lerp01Increment = 0.03584f / (timer);
        mode = FadeMode.FadeOut;
        EndSceneFadeIn();
        ScreenTransition.BeginFadeOut(timer);
    }

    private void Update()
    {
        // The plane is refitted before the mode check, so an idle overlay still follows changes in
        // aspect.
        FitToCamera();

        if (mode == FadeMode.None) {
            return;
        }

        // The step for this frame is the increment multiplied by the value LegacyTiming.Calls
        // returns for the 0.033 interval.
        float segment = Lerp01Increment * LegacyTiming.Calls(Lerp01Interval);
        switch (mode)
        {
            case FadeMode.FadeIn:
                // The position can overshoot 1 by up to one step. Mathf.Lerp clamps t, so the
                // alpha still ends at 0, and the next frame ends the mode and completes the scene
                // fade-in.
                if (LERP01Pos < 1)
                {
                    LERP01Pos += segment;
                    MaterialAlpha.Set(fadeRenderer, Mathf.Lerp(1, 0, LERP01Pos));
                    if (sceneFadeInPending)
                    {
                        ScreenTransition.ReportSceneFadeIn(LERP01Pos);
                    }
                }
                else
                {
                    mode = FadeMode.None;
                    EndSceneFadeIn();
                }
                break;
            case FadeMode.FadeOut:
                // Counts down from the current position. A fade-out that starts partway through a
                // fade-in therefore begins at the value already reached, not at 0.
                if (LERP01Pos > 0)
                {
                    LERP01Pos -= segment;
                    MaterialAlpha.Set(fadeRenderer, Mathf.Lerp(1, 0, LERP01Pos));
                }
                else
                {
                    mode = FadeMode.None;
                }
                break;
            case FadeMode.FadeOutHalfWay:
                if (LERP01Pos > .4f)
                {
                    LERP01Pos -= segment;
                    MaterialAlpha.Set(fadeRenderer, Mathf.Lerp(1, 0, LERP01Pos));
                }
                else
                {
                    mode = FadeMode.None;
                    return;
                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Looks for a Camera in the parents first and falls back to Camera.main. Once found, the
    /// camera is kept. The plane is refitted only when the aspect changes, so Update can call this
    /// every frame without refitting each time.
    /// </summary>
    private void FitToCamera()
    {
        if (fitCamera == null)
        {
            fitCamera = GetComponentInParent<Camera>();
        }

        if (fitCamera == null)
        {
            fitCamera = Camera.main;
        }

        if (fitCamera == null || Mathf.Approximately(fitCamera.aspect, lastFitAspect))
        {
            return;
        }

        lastFitAspect = fitCamera.aspect;
        UnityCompat.FitPlaneToCamera(transform, fitCamera);
    }

    private enum FadeMode
    {
        None,
        FadeIn,
        FadeOut,
        FadeOutHalfWay
    }
}
