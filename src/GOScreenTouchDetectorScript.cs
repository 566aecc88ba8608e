/*
 * Drives the restart screen. Awake fades sound and picture in over 2 seconds and starts the
 * victory theme. Once ActivateReStartTouchDetection is called, Update watches for the continue
 * input. The first press fades everything out, asks the tap-to-play object to show loading text,
 * and after 2 real seconds resets the saved score and lives and loads scene 0.
 */
using UnityEngine;
using System.Collections;

using AgentDestruct;

public class GOScreenTouchDetectorScript : MonoBehaviour
{
    private bool TouchDetectionActive = false;

    public GameObject TapToPlayAgainObject;

    private bool RestartCalled;
    /// <summary>
    /// Frame on which detection was switched on. Update ignores continue input during that same
    /// frame.
    /// </summary>
    int activatedFrame = -1;

    public VideoMasterFadeScript VideoMasterFadeScript;
    public AudioMasterFadeScript AudioMasterFadeScript;
    public MusicPlayerScript MusicPlayerScript;

    void Awake () {
        AudioMasterFadeScript.FadeInAllAudio(2f);
        VideoMasterFadeScript.FadeInAllVideo(2f);

        MusicPlayerScript.PlayVictoryTheme ();
    }

    void Update()
    {
        if (TouchDetectionActive)
            if ((Time.frameCount != activatedFrame) && !RestartCalled)
            {
                if (GameInput.ContinuePressedThisFrame)
                {
                    // Set before the coroutine starts, so later presses in the same or following
                    // frames cannot start a second restart.
                    RestartCalled = true;

                    AudioMasterFadeScript.FadeOutAllAudio(2f);
                    VideoMasterFadeScript.FadeOutAllVideo(2f);

                    StartCoroutine(StartANewGameDelayed() );
                    if (TapToPlayAgainObject != null)
                        TapToPlayAgainObject.SendMessage("DisplayLoadingText", SendMessageOptions.DontRequireReceiver);
                }
            }
    }

    public void ActivateReStartTouchDetection()
    {
        // Records the frame only on the first activation, so repeated calls do not move the
        // ignored frame forward.
        if (!TouchDetectionActive) activatedFrame = Time.frameCount;
        TouchDetectionActive = true;
    }

    IEnumerator StartANewGameDelayed()
    {
        // A realtime wait still elapses when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(2f);
        StartANewGame();
    }

    public void StartANewGame()
    {
        // Resets the saved score and lives to zero before loading build index 0.
        SaveService.PlayerScore = 0;
        SaveService.PlayerLives = 0;
        SceneFlow.Load(0);
    }
}
