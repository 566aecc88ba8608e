/*
 * Runs the game-finished screen. Audio and the video overlay fade in over two seconds, and
 * continue input is ignored for four seconds. The first continue press after that fades both out,
 * switches the prompt to its loading state and loads the high scores scene two seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using AgentDestruct;

public class GameFinishedMCPScript : MonoBehaviour
{
    public GameObject TapToPlayAgainObject;

    public VideoMasterFadeScript VideoMasterFadeScript;
    public AudioMasterFadeScript AudioMasterFadeScript;
    public MusicPlayerScript MusicPlayerScript;

    private bool TouchDetectionActive;
    /// <summary>
    /// Makes the continue handling run once, so repeated presses can't queue extra fades or scene
    /// loads.
    /// </summary>
    private bool RestartCalled;

    private void Awake()
    {
        AudioMasterFadeScript.FadeInAllAudio(2f);
        VideoMasterFadeScript.FadeInAllVideo(2f);

        // Touch input suppressed until the screen has been up for a bit.
        Invoke("ActivateTouchToContinue", 4f);
    }

    public void ActivateTouchToContinue()
    {
        TouchDetectionActive = true;
    }

    private void Update()
    {
        if (TouchDetectionActive && GameInput.ContinuePressedThisFrame && !RestartCalled)
        {
            RestartCalled = true;

            AudioMasterFadeScript.FadeOutAllAudio(2f);
            VideoMasterFadeScript.FadeOutAllVideo(2f);

            Invoke("StartANewGame", 2f);

            TapToPlayAgainObject.SendMessage("DisplayLoadingText", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void StartANewGame()
    {
        SceneFlow.Load("HighScoresScreen");
    }


}
