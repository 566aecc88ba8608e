/*
 * Runs one station level: Awake and Start set up the scene, then DelayedLaunch (called from Start,
 * from the skip path or from EndPreShow) clears the pre-show, wires tagged enemies and bonuses to
 * this object or to the central controller, and polls until the player and camera objects exist.
 * Trigger and missile scripts call back through public methods such as PlayerHasReachedReactor,
 * PlayerHasReachedEntranceExit and PlayerIsFried. Reaching the reactor starts a countdown, and the
 * exit counts only after that, leading to the goal routine and a scene change. Score and lives
 * pass between scenes through SaveService, with the score board holding the current score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AgentDestruct;

public class Egypt01MCP : MonoBehaviour
{
    public int ThisLevelNumber = 11;
    public int NextLevelNumberToLoad = 12;
    public int StationPointValue = 2400;

    /// <summary>
    /// Value 1 makes Awake hide the title and spy-cam captions and makes Start launch the level at
    /// once; any other value leaves both to the pre-show, which ends through a skip or EndPreShow.
    /// </summary>
    [SerializeField] private int LevelConstructionMode = 1;

    // Touch state: 1 = pre-show advance, 2 = main gameplay, 3 = pre-show killed.
    private int TouchDetectionMode = 1;

    private bool PlayerHasAlreadyDied;

    public SelfDestructVoicePlayerScript SelfDestructVoicePlayerScript;

    private bool PlayerHasBeamed;
    /// <summary>
    /// Counts non-fatal hits taken so far; PlayerIsFried kills on the hit that finds it at 2.
    /// </summary>
    private int PlayerHitCount;
    /// <summary>
    /// Set for 1.5 s after each non-fatal hit and on death; while it is true, PlayerIsFried does
    /// nothing.
    /// </summary>
    private bool PlayerShieldIsActive;
    public AlertTextScript AlertTextScript;
    public GameObject AlertTextObject;
    public GameObject SkyBox;

    private Vector3 HoldingV3;
    private bool PreShowKillCalled; // one-shot guard against repeated Skip

    public CentralControllerScript CentralControllerScript;
    public ScoreBoardScript ScoreBoardScript;

    public GameObject LevelStartText;
    public GameObject LevelStartSubText;

    public GameObject SpyCamText;
    public GameObject SpyCamFilter;
    public CameraFadeScript SpyCamFadeScript;

    public GameObject Player;
    public AnimationController AnimationController;
    public MusicPlayerScript MusicPlayerScript;
    public CameraFadeScript CameraFadeScript;
    public CountDownTimerScript CountDownTimerScript;
    public SwipeDetectorScript SwipeDetectorScript;

    private bool ReactorIsTriggered;

    [HideInInspector]
    public Rect iP3GSGamePauseTriggerRect;
    [HideInInspector]
    public Rect iP4GamePauseTriggerRect;
    [HideInInspector]
    public Rect iPadGamePauseTriggerRect;

    private int PauseOn;
    public GameObject PauseControlObject;
    public FollowTransform FollowTransform;
    public CameraRelativeControl CameraRelativeControl;

    private int PlayerLivesRemaining;
    private int PlayerScore;
    private int LastCheckPoint;

    private void Awake()
    {
        SaveService.LastLevelLoaded = ThisLevelNumber;
        SaveService.ApplyMasterVolume();
        GameInput.SetMode(InputMode.Station);

        SkyBox.SetActive(true);
        // The filter object stays active but its renderer is hidden; SpyCamStatic is added only
        // when the object does not already have one.
        if (SpyCamFilter != null)
        {
            Renderer r = SpyCamFilter.GetComponent<Renderer>();
            if (r != null)
            {
                r.enabled = false;
            }
            if (SpyCamFilter.GetComponent<SpyCamStatic>() == null)
            {
                SpyCamFilter.AddComponent<SpyCamStatic>();
            }
        }
        if (LevelStartSubText != null)
        {
            LevelStartSubText.SetActive(false);
        }

        if (LevelConstructionMode == 1)
        {
            if (LevelStartText != null)
            {
                LevelStartText.SetActive(false);
            }
            if (SpyCamText != null)
            {
                SpyCamText.SetActive(false);
            }
        }

        MusicPlayerScript.PlayPreGameTheme();
    }

    private void Start()
    {
        // A game already in progress resumes its saved score and lives; otherwise a new game
        // starts with 2 lives and 0 points and writes them out at once.
        if (SaveService.GameIsInProgress)
        {
            LoadStats();
        }
        else
        {
            PlayerLivesRemaining = 2;
            PlayerScore = 0;
            SaveService.GameIsInProgress = true;
            // The board's score outlives scenes and SaveStats reads it back, so it starts over too.
            ScoreBoardScript.NewGame();
            SaveStats();
        }

        if (LevelConstructionMode == 1)
        {
            // Invoke with zero delay still defers DelayedLaunch until after Start returns instead
            // of calling it inline.
            Invoke("DelayedLaunch", 0f);
        }
    }

    private void DelayedLaunch()
    {
        // Everything tagged LevelPreShow is destroyed, not hidden, so a later launch finds nothing
        // left to remove.
        GameObject[] allObjects = GameObject.FindGameObjectsWithTag("LevelPreShow");
        foreach (GameObject g in allObjects)
        {
            Object.Destroy(g);
        }

        AlertTextObject.SetActive(true);
        AlertTextScript.DisplayGetToReactorText();

        if (LevelStartText != null)
        {
            LevelStartText.SetActive(false);
        }
        if (LevelStartSubText != null)
        {
            LevelStartSubText.SetActive(false);
        }
        if (SpyCamText != null)
        {
            SpyCamText.SetActive(false);
        }

        SpyCamFilter.SetActive(false);

        // Mode 2 turns on pause input in Update and blocks the skip branch, which needs mode 1.
        TouchDetectionMode = 2;
        SceneFlow.LoadAdditive("UniversalSwipeControls");

        // The pre-game theme stops and the volume returns to full; the main theme starts later, in
        // LinkPlayerAndScripts.
        MusicPlayerScript.StopPlayBack();
        MusicPlayerScript.SetVolume(1f);

        // DontRequireReceiver lets a tagged object lack the handler. Enemies get this GameObject,
        // while waiting enemies and bonuses get the central controller, and bonuses also get the
        // score board.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject e in enemies)
        {
            e.SendMessage("SetMCPConnection", gameObject, SendMessageOptions.DontRequireReceiver);
        }

        GameObject[] enemyWaiting = GameObject.FindGameObjectsWithTag("EnemiesWaiting");
        foreach (GameObject ew in enemyWaiting)
        {
            ew.SendMessage("SetCentralControllerConnection", CentralControllerScript, SendMessageOptions.DontRequireReceiver);
        }

        GameObject[] bonusObjs = GameObject.FindGameObjectsWithTag("Bonus");
        foreach (GameObject b in bonusObjs)
        {
            b.SendMessage("SetCentralControllerConnection", CentralControllerScript, SendMessageOptions.DontRequireReceiver);
            b.SendMessage("SetScoreBoardScriptConnection", ScoreBoardScript, SendMessageOptions.DontRequireReceiver);
        }

        // Shows the score and lives set in Start, whether loaded or fresh.
        ScoreBoardScript.SetScoreAndLives(PlayerScore, PlayerLivesRemaining);

        // Begins the polling; the first check runs after the configured retry delay, not at once.
        Invoke("LinkPlayerAndScripts", PortSettings.Instance.linkRetryDelaySeconds);
    }

    private static bool SkipIntroAllowed()
    {
        PortSettings p = PortSettings.Instance;
        // A missing PortSettings instance allows skipping instead of blocking it.
        return p == null || p.skipIntroEnabled;
    }

    private void Update()
    {
        // Skip counts only during the pre-show (mode 1), and only once.
        if (TouchDetectionMode == 1 && GameInput.SkipIntroPressedThisFrame
            && SkipIntroAllowed() && !PreShowKillCalled)
        {
            PreShowKillCalled = true;
            TouchDetectionMode = 3;

            LevelStartText.SetActive(false);
            LevelStartSubText.SetActive(false);
            SpyCamText.SetActive(false);

            SpyCamFadeScript.FadeOutAllVideo(2f);
            MusicPlayerScript.FadeOutAudio(2f);

            // The 2 s delay matches the video and audio fades started just above, so the launch
            // comes after they finish.
            Invoke("DelayedLaunch", 2f);
        }

        if (TouchDetectionMode == 2 && GameInput.PausePressedThisFrame)
        {
            TriggerPause();
        }
    }

    private void TriggerPause()
    {
        // A second pause press while paused does nothing; PauseOn returns to 0 only through
        // UnPauseCalled.
        if (TouchDetectionMode == 2 && PauseOn == 0)
        {
            UnityCompat.SetActiveRecursively(PauseControlObject, true);
            PauseOn = 1;
        }
    }

    public void UnPauseCalled()
    {
        PauseOn = 0;
    }

    // Retries until the player, camera fade and camera pivot exist.
    private void LinkPlayerAndScripts()
    {
        GameObject player = GameObject.Find("Player");
        if (player == null || GameObject.Find("CameraFadePrefab") == null
            || GameObject.Find("PlayerCameraPivot") == null)
        {
            Invoke("LinkPlayerAndScripts", PortSettings.Instance.linkRetryDelaySeconds);
            return;
        }

        Player = player;
        CameraFadeScript = GameObject.Find("CameraFadePrefab").GetComponent<CameraFadeScript>();
        MusicPlayerScript.PlayMainTheme();

        AnimationController = Player.GetComponent<AnimationController>();
        SwipeDetectorScript = Player.GetComponent<SwipeDetectorScript>();
        // Player input and animation turn on 1.2 s after linking, through ActivatePlayer.
        Invoke("ActivatePlayer", 1.2f);

        CameraRelativeControl = Player.GetComponent<CameraRelativeControl>();
        FollowTransform = GameObject.Find("PlayerCameraPivot").GetComponent<FollowTransform>();
        FollowTransform.Start();

        // Reserves are created before the two effect requests that follow; both requests use the
        // same fixed world point, with type arguments 7 and 9.
        CentralControllerScript.CreateObjectReserves();
        CentralControllerScript.CreateMultiEffect(new Vector3(0.9423491f, 13.30097f, 0.6776803f), transform.rotation, 7);
        CentralControllerScript.CreateAASoundPlayer(new Vector3(0.9423491f, 13.30097f, 0.6776803f), transform.rotation, 9);
    }

    private void ActivatePlayer()
    {
        SwipeDetectorScript.TurnOnTouchDetection();
        AnimationController.ActivatePlayer();
    }

    public void PlayerHasReachedWaypoint(int Incoming)
    {
        // Each waypoint also saves the current score and lives through SaveStats.
        LastCheckPoint = Incoming;
        SaveStats();
    }

    public void EndPreShow()
    {
        DelayedLaunch();
    }

    public void PlayerHasReachedGoal()
    {
        StartCoroutine(PlayerHasReachedGoalRoutine());
    }

    private IEnumerator PlayerHasReachedGoalRoutine()
    {
        // The next level is unlocked and the station bonus added before SaveStats, because
        // SaveStats reads the score back from the board.
        UnlockNextLevel();

        ScoreBoardScript.GUITurnOff();
        ScoreBoardScript.AddToScoreNoRefresh(StationPointValue);
        SaveStats();
        MusicPlayerScript.FadeOutAudio(2f);
        SwipeDetectorScript.PlayerHasDied();

        yield return new WaitForSeconds(3f);

        // After 3 s, levels below 29 go to StationExplodesScene and level 29 loads build index 9;
        // a higher level number loads nothing.
        if (ThisLevelNumber < 29)
        {
            SceneFlow.Load("StationExplodesScene");
        }
        else if (ThisLevelNumber == 29)
        {
            SceneFlow.Load(9);
        }
    }

    public void PlayerIsFried()
    {
        // Hits count only before beaming out and outside the shield window. Starting from 0, the
        // first hit makes the count 1 and the second makes it 2, each giving 1.5 s of shield; the
        // third hit finds 2 and calls PlayerHasDied.
        if (PlayerHasBeamed == false && PlayerShieldIsActive == false)
        {
            AnimationController.PlayerIsShocked();

            if (PlayerHitCount == 2)
            {
                PlayerHasDied();
                PlayerShieldIsActive = true;
            }
            else if (PlayerHitCount < 2)
            {
                PlayerHitCount += 1;
                PlayerShieldIsActive = true;
                Rumble.Play(RumbleEvent.StationHit);
                // This call starts the 1.5 s timer that clears the shield again.
                PlayerShieldDeactivated();
                SwipeDetectorScript.ShieldOn();
            }
        }
    }

    public void PlayerShieldDeactivated()
    {
        StartCoroutine(PlayerShieldDeactivatedRoutine());
    }

    private IEnumerator PlayerShieldDeactivatedRoutine()
    {
        yield return new WaitForSeconds(1.5f);
        PlayerShieldIsActive = false;
    }

    public void PlayerHasDied()
    {
        StartCoroutine(PlayerHasDiedRoutine());
    }

    private IEnumerator PlayerHasDiedRoutine()
    {
        // Beaming out or an earlier death turns any later call into a no-op, so a fall and a hit
        // cannot kill the player twice.
        if (PlayerHasBeamed == false && PlayerHasAlreadyDied == false)
        {
            PlayerShieldIsActive = true;
            PlayerHasAlreadyDied = true;

            Rumble.Play(RumbleEvent.PlayerDeath);

            SwipeDetectorScript.PlayerHasDied();
            MusicPlayerScript.PlayDeathTheme();
            MusicPlayerScript.FadeOutAudio(3.9f);
            ScoreBoardScript.ShowLevelYouDiedText("You Died");

            // Lives are the deaths left before game over: starting from 2, the first two deaths go
            // to YouDied with 1 and then 0 lives left, and the third death ends the game.
            if (PlayerLivesRemaining > 0)
            {
                CameraRelativeControl.PlayerHasDied();
                AnimationController.PlayerDeath();
                FollowTransform.PlayerHasDied();

                PlayerLivesRemaining -= 1;
                if (PlayerLivesRemaining < 0)
                {
                    PlayerLivesRemaining = 0;
                }
                SaveStats();

                CameraFadeScript.FadeOutAllVideo(4f);
                yield return new WaitForSeconds(4f);
                SceneFlow.Load("YouDied");
            }
            else if (PlayerLivesRemaining == 0)
            {
                CameraRelativeControl.PlayerHasDied();
                AnimationController.PlayerDeath();
                FollowTransform.PlayerHasDied();
                ScoreBoardScript.GUITurnOff();

                // Clearing GameIsInProgress before saving makes the next Start begin a fresh game.
                SaveService.GameIsInProgress = false;
                SaveStats();

                CameraFadeScript.FadeOutAllVideo(4f);
                yield return new WaitForSeconds(4f);
                GameOver();
            }
        }
    }

    public void GameOver()
    {
        SceneFlow.Load("HighScoresScreen");
    }

    public void PlayerHasHitFallCatcher()
    {
        PlayerHasDied();
    }

    public void PlayerHasReachedReactor()
    {
        // One-shot: the warnings, escape message, countdown and theme start only on the first
        // arrival.
        if (ReactorIsTriggered == false)
        {
            SelfDestructVoicePlayerScript.PlayAlertWarnings();
            AlertTextObject.SetActive(true);
            AlertTextScript.DisplayEscapeMessage();
            CountDownTimerScript.StartCountDown();
            MusicPlayerScript.PlayReactorCountDownTheme();
            ReactorIsTriggered = true;
        }
    }

    public void PlayerHasReachedEntranceExit()
    {
        // The exit does nothing until the reactor has been triggered.
        if (ReactorIsTriggered)
        {
            // Set first, so PlayerIsFried and PlayerHasDied ignore anything that arrives during
            // the beam-out.
            PlayerHasBeamed = true;
            if (SelfDestructVoicePlayerScript != null)
            {
                SelfDestructVoicePlayerScript.StopAlertWarnings();
            }

            Rumble.Play(RumbleEvent.LevelComplete);

            PlayerHasReachedGoal();

            AnimationController.DeactivatePlayer();
            SwipeDetectorScript.FadeOut();

            // The beam effect spawns 1 unit above the player's position; the sound uses the same
            // fixed point as at level start.
            HoldingV3 = Player.transform.position;
            HoldingV3[1] += 1f;

            CentralControllerScript.CreateMultiEffect(HoldingV3, transform.rotation, 7);
            CentralControllerScript.CreateAASoundPlayer(new Vector3(0.9423491f, 13.30097f, 0.6776803f), transform.rotation, 9);
            CountDownTimerScript.StopCountDown();
            CameraRelativeControl.PlayerBeamOut();
            FollowTransform.PlayerHasDied();

            SaveStats();
        }
    }

    public void TimerHasRunOut()
    {
        PlayerHasDiedWithReactorTriggered();
    }

    public void PlayerHasDiedWithReactorTriggered()
    {
        // Running out of time still unlocks the next level and saves before loading the scene
        // where the player dies in the explosion.
        UnlockNextLevel();
        SaveStats();
        SceneFlow.Load("StationExplodesPlayerDies");
    }

    public void LoadStats()
    {
        PlayerScore = SaveService.PlayerScore;
        PlayerLivesRemaining = SaveService.PlayerLives;
    }

    public void SaveStats()
    {
        // The field takes the board's score, so anything added through the board, such as the
        // station bonus, is what gets saved.
        PlayerScore = ScoreBoardScript.SendBackScore();
        SaveService.LastLevelLoaded = ThisLevelNumber;
        SaveService.PlayerScore = PlayerScore;
        SaveService.PlayerLives = PlayerLivesRemaining;
        SaveService.NextLevelToLoad = NextLevelNumberToLoad;
    }

    public void UnlockNextLevel()
    {
        SaveService.UnlockLevelAfterCompleting(ThisLevelNumber);
    }
}
