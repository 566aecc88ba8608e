/*
 * Fades an overlay plane fitted to the camera by setting its material alpha to 1 - LERP01Pos.
 * FadeInAllVideo moves progress toward 1, so the overlay clears. FadeOutAllVideo moves progress
 * toward 0, so the overlay turns opaque, and it also starts the shared ScreenTransition fade-out.
 * Update refits the plane when the camera aspect changes and stops a fade once progress passes its
 * end.
 */
using UnityEngine;
using AgentDestruct;

public class VideoMasterFadeScript : MonoBehaviour
{
    private float LERP01Pos = 0.0f;
    private float Lerp01Interval = 0.033f;
    private float Lerp01Increment = 0.003f;

    private enum FadeMode { None, FadeIn, FadeOut }
    private FadeMode mode = FadeMode.None;

    private UnityEngine.Renderer fadeRenderer;
    private Camera fitCamera;
    /// <summary>
    /// -1 matches no real aspect, so the first fit always runs.
    /// </summary>
    private float lastFitAspect = -1f;

    void Awake()
    {
        fadeRenderer = GetComponent<UnityEngine.Renderer>();
    }

    void Start()
    {
        FitToCamera();
    }

    public void FadeInAllVideo(float timer)
    {
        // For example, a timer of 2 gives 0.01792 per LegacyTiming.Calls unit. Progress resumes
        // from wherever the last fade stopped.
        Lerp01Increment = 0.03584f / timer;
        mode = FadeMode.FadeIn;
    }

    public void FadeOutAllVideo(float timer)
    {
        Lerp01Increment = 0.03584f / timer;
        mode = FadeMode.FadeOut;

        // Start the shared screen transition to match this fade out.
        ScreenTransition.BeginFadeOut(timer);
    }

    void Update()
    {
        FitToCamera();

        if (mode == FadeMode.None) return;

	    float Step = Lerp01Increment * LegacyTiming.Calls(Lerp01Interval);

        if (mode == FadeMode.FadeIn)
        {
            // The last step may overshoot 1, or go below 0 when fading out. Lerp clamps the alpha,
            // and the next frame ends the fade.
            if (LERP01Pos < 1.0f)
            {
                LERP01Pos += Step;
                MaterialAlpha.Set(fadeRenderer, Mathf.Lerp(1f, 0f, LERP01Pos));
            }
            else
            {
                mode = FadeMode.None;
            }
        }
        else // FadeMode.FadeOut
        {
            if (LERP01Pos > 0f)
            {
                LERP01Pos -= Step;
                MaterialAlpha.Set(fadeRenderer, Mathf.Lerp(1f, 0f, LERP01Pos));
            }
            else
            {
                mode = FadeMode.None;
            }
        }
    }

    // lastFitAspect short-circuit avoids refitting every frame.
    private void FitToCamera()
    {
        // Looks for a parent camera first, then Camera.main. If neither is found, it retries every
        // frame.
        if (fitCamera == null) fitCamera = GetComponentInParent<Camera>();
        if (fitCamera == null) fitCamera = Camera.main;
        if (fitCamera == null || Mathf.Approximately(fitCamera.aspect, lastFitAspect)) return;

        lastFitAspect = fitCamera.aspect;
        UnityCompat.FitPlaneToCamera(transform, fitCamera);
    }
}
