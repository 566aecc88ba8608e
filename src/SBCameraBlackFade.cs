/*
 * Drives a full-screen plane before the camera whose material alpha fades to black for type 1 or
 * from black for any other type. On Start it fits the plane, registers a scene fade-in with
 * ScreenTransition and fades in over 3 s. sceneFadeInPending makes CompleteSceneFadeIn run once,
 * whether the fade-in finishes, a fade-out starts first, or the object is destroyed.
 */
using UnityEngine;
using System.Collections;
using AgentDestruct;

public class SBCameraBlackFade : MonoBehaviour
{

    public int FadeType;
    /// <summary>
    /// -1 never equals a real aspect ratio, so the first FitToCamera call always fits.
    /// </summary>
    float lastFitAspect = -1f;
    Renderer fadeRenderer;
    Camera fitCamera;

    void Awake()
    {
        fadeRenderer = GetComponent<Renderer>();
    }

    void Start()
    {
        if (fadeRenderer != null)
        {
            fadeRenderer.enabled = true;
        }

        FitToCamera();
        sceneFadeInPending = true;
        ScreenTransition.RegisterSceneFadeIn();
        FadeCameraBlack(3.0f, 0);
    }

    // Tracks whether the shared scene fade-in still has to be completed.
    bool sceneFadeInPending;

    void EndSceneFadeIn()
    {
        if (!sceneFadeInPending)
        {
            return;
        }

        sceneFadeInPending = false;
        ScreenTransition.CompleteSceneFadeIn();
    }

    void OnDestroy()
    {
        EndSceneFadeIn();
    }

    void Update()
    {
        FitToCamera();
    }

    public float fadeTime = 4.0f;

    public void FadeCameraBlack(float timer, int FadeType)
    {
        if (FadeType == 1)
        {
            // Closes a still-pending fade-in before telling ScreenTransition that the fade-out has
            // begun.
            EndSceneFadeIn();
            ScreenTransition.BeginFadeOut(timer);
        }
        // A fade still running would fight the new one over the plane's alpha.
        StopAllCoroutines();
        StartCoroutine(FadeCameraBlackRoutine(timer, FadeType));
    }

    IEnumerator FadeCameraBlackRoutine(float timer, int FadeType)
    {
        float start = 0.0f;
        float end = 1.0f;

        if (FadeType == 1)
        {
            start = 0.0f;
            end = 1.0f;
        }
        else
        {
            start = 1.0f;
            end = 0.0f;
        }

        float i = 0.0f;
        float step = 1.0f / timer;
        while (i <= 1.0f)
        {
            i += step * Time.deltaTime;
            MaterialAlpha.Set(fadeRenderer, Mathf.Lerp(start, end, i));
            yield return null;
        }

        // Only a fade-in completes the shared scene fade-in.
        if (FadeType != 1)
        {
            EndSceneFadeIn();
        }
    }

    void FitToCamera()
    {
        // Prefers a camera on this object or a parent, then the main camera; the plane is refitted
        // only when the aspect ratio changes, e.g. after a window resize.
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
}
