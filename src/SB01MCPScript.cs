/*
 * Runs one space-battle level from load to exit: it prepares saved state and tagged objects, plays
 * the intro, launches ship, camera and enemies, then ends the level through the goal or death
 * coroutines. Start tells a fresh arrival from a return after a death by comparing
 * SaveService.LastLevelLoaded with this level's number, which SaveStats always rewrites. Update
 * reads input in two phases chosen by TouchDetectionMode: 1 lets the player skip the intro, and 2,
 * set in DelayedLaunch, handles pause and firing. The score lives on the scoreboard, and
 * PlayerScore is refreshed from it before each save.
 */
using UnityEngine;
using System.Collections;
using AgentDestruct;

public class SB01MCPScript : MonoBehaviour {

    /// <summary>
    /// Gates the ship and camera launch in DelayedLaunch; enemies are started regardless.
    /// </summary>
    bool CameraAndShipActive = true;

    public float ForwardMovementSpeed = 0.02f;
    float PlayerLeftRightSpeed = 0.06f;
    public int PointsForReachingGoal = 2000;
    public int ThisLevelNumber = 10;
    public int NextLevelNumberToLoad = 11;
    public int MainGoalPointValue = 1200;

    bool SkipIntro;
    public string LevelStartString = "Entering Station Defense 01";
    string LevelCompleteString = "Objective Reached\nPrepare To Enter Station";
    /// <summary>
    /// 1 during the intro, 2 after launch; Update acts on no other value.
    /// </summary>
    public int TouchDetectionMode = 1;

    public SkyBoxScript SkyBoxScript;
    public Transform PlayerShip;
    public GameObject PlayerShipDestroyed;
    public PlayerShipScript PlayerShipScript;
    public SBSoundPlayerScript SBSoundPlayerScript;
    public GameObject ScoreBoard;
    public MainCameraSBScript MainCameraSBScript;
    public SBCameraBlackFade SBCameraBlackFade;
    public SBScoreBoardScript SBScoreBoardScript;
    public SB01MusicPlayerScript SB01MusicPlayerScript;
    public GameObject LevelStartText;

    [HideInInspector]
    public Rect iP3GSGamePauseTriggerRect;//touch area
    [HideInInspector]
    public Rect iPadGamePauseTriggerRect;//touch area

    //********** Pause Stuff
    int PauseOn = 0;
    public GameObject PauseControlObject;
    //********** End Pause Stuff

    public CentralControllerScript CentralControllerScript;

    int PlayerLivesRemaining;
    int PlayerScore;
    int LastCheckPoint;

    void Awake()
    {
        SaveService.GameIsInProgress = true;
        SaveService.ApplyMasterVolume();

        // Called in Awake, so it runs before the Start of any object in the scene.
        CentralControllerScript.CreateObjectReserves();
    }

    void Start()
    {
        GameInput.SetMode(InputMode.SpaceBattle);
        SetUpObjects();

        SBScoreBoardScript.ShowLevelStartText(LevelStartString);
        SB01MusicPlayerScript.PlayIntroTheme();

        // A match means this scene was loaded again after a death, because PlayerHasDiedRoutine
        // saves with this level number before leaving; the saved score and lives carry over and
        // the intro is skipped.
        if (SaveService.LastLevelLoaded == ThisLevelNumber)
        {
            LoadStats();
            MainCameraSBScript.SkipIntro();
            SetRandomSkyBoxRotation();
        }
        else if (SaveService.LastLevelLoaded != ThisLevelNumber)
        {
            SetRandomSkyBoxRotation();

            // A fresh entry grants 2 spare lives; with the death routine that allows three deaths:
            // 2 becomes 1, 1 becomes 0, and the next death ends the game.
            PlayerLivesRemaining = 2;
            PlayerScore = 0;
            SaveService.LastLevelLoaded = ThisLevelNumber;

            // Records this level number at once, so a later reload of the scene takes the first
            // branch.
            SaveStats();
        }

        if (SkipIntro)
        {
            MainCameraSBScript.SkipIntro();
        }
    }

    void SetRandomSkyBoxRotation()
    {
        // Only stored in SaveService here; SkyBoxScript.ReadRotation is what applies it to a
        // transform.
        SaveService.SkyBoxRotation = new Vector3(Random.Range(0.0f, 360.0f),
                                                 Random.Range(0.0f, 360.0f),
                                                 Random.Range(0.0f, 360.0f));
    }

    void SetUpObjects()
    {
        // DontRequireReceiver lets tagged objects without these handlers be skipped without an
        // error; only objects present at Start receive the links.
        foreach (GameObject TheGameObject in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            TheGameObject.SendMessage("SetCentralControllerConnection", CentralControllerScript, SendMessageOptions.DontRequireReceiver);
            TheGameObject.SendMessage("SetScoreBoardScriptConnection", SBScoreBoardScript, SendMessageOptions.DontRequireReceiver);
            TheGameObject.SendMessage("SetMCPScriptConnection", this, SendMessageOptions.DontRequireReceiver);
        }

        // Bonus objects get the controller and scoreboard links but no link back to this script.
        foreach (GameObject TheGameObject in GameObject.FindGameObjectsWithTag("Bonus"))
        {
            TheGameObject.SendMessage("SetCentralControllerConnection", CentralControllerScript, SendMessageOptions.DontRequireReceiver);
            TheGameObject.SendMessage("SetScoreBoardScriptConnection", SBScoreBoardScript, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Reached through IntroIsDone once the intro is over.
    /// </summary>
    public void DelayedLaunch()
    {
        if (CameraAndShipActive)
        {
            PlayerShipScript.SetShipMovementSpeed(ForwardMovementSpeed, PlayerLeftRightSpeed);
            MainCameraSBScript.SetCameraMovementSpeed(ForwardMovementSpeed);
            MainCameraSBScript.StartAction();

            PlayerShipScript.BeginAction();
        }

        foreach (GameObject TheGameObject in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            TheGameObject.SendMessage("BeginAction", SendMessageOptions.DontRequireReceiver);
        }

        // Switches Update from intro skipping to pause and fire handling.
        TouchDetectionMode = 2;

        // Pushes the saved or fresh score and lives into the scoreboard, so its Score matches
        // PlayerScore before any points are added.
        SBScoreBoardScript.SetScoreAndLives(PlayerScore, PlayerLivesRemaining);

        SB01MusicPlayerScript.PlayMainTheme();
    }

    public void IntroIsDone()
    {
        DelayedLaunch();
        // Runs after DelayedLaunch, so the scoreboard clears the intro text and redraws the score
        // with an empty message line.
        SBScoreBoardScript.EndIntroMode();
    }

    //************************** Pause Code
    void TriggerPause()
    {
        // The guard keeps a second press from pausing the music again or re-activating the pause
        // menu while already paused.
        if (PauseOn == 0)
        {
            PauseOn = 1;

            AgentDestruct.UnityCompat.SetActiveRecursively(PauseControlObject, true);
            SB01MusicPlayerScript.PausePlayBack();
        }
    }

    void Update()
    {
        if (TouchDetectionMode == 1 && PortSettings.Instance.skipIntroEnabled
            && GameInput.SkipIntroPressedThisFrame)
        {
            MainCameraSBScript.SkipIntro();
        }
        else if (TouchDetectionMode == 2)
        {
            if (GameInput.PausePressedThisFrame)
            {
                TriggerPause();
            }

            if (PauseOn == 0)
            {
                // With holdToRepeatFire on, FireWeaponHasBeenCalled is called on every frame the
                // button is held.
                if (GameInput.FirePressedThisFrame
                    || (InputSettings.Instance.holdToRepeatFire && GameInput.FireHeld))
                {
                    PlayerShipScript.FireWeaponHasBeenCalled();
                }
            }
        }//end of  if TouchDetectionMode==2
    }


    public void UnPauseCalled()
    {
        PauseOn = 0;
    }
    //************************** End Pause Code

    public void PlayerHasReachedWaypoint(int WayPointIDNumber)
    {
        LastCheckPoint = WayPointIDNumber;
    }


    public void PlayerHasReachedGoal()
    {
        StartCoroutine(PlayerHasReachedGoalRoutine());
    }

    IEnumerator PlayerHasReachedGoalRoutine()
    {

        // Level-complete sequence: stop camera and ship, show the text, add the goal bonus, play
        // victory music and mute every other source.
        MainCameraSBScript.SlowToStop();
        PlayerShipScript.GoalReached();
        SBScoreBoardScript.ShowLevelCompleteText(LevelCompleteString);
        // No redraw is needed, since ShowLevelCompleteText has already frozen the score display.
        SBScoreBoardScript.AddToScoreNoRefresh(PointsForReachingGoal);
        SB01MusicPlayerScript.PlayVictoryTheme();
        SilenceAllButMusic();

        // Read after the bonus so the saved score includes PointsForReachingGoal.
        PlayerScore = SBScoreBoardScript.SendBackScore();

        Rumble.Play(RumbleEvent.LevelComplete);
        SaveStats();
        UnlockNextLevel();
        // The 3 s black fade and the text fade run alongside the waits below, so the next level
        // loads about 4 s after the goal.
        SBCameraBlackFade.FadeCameraBlack(3.0f, 1);

        SBScoreBoardScript.FadeOutCenterText(3.0f);

        yield return new WaitForSeconds(3.0f);
        SBScoreBoardScript.GUITurnOff();
        yield return new WaitForSeconds(1.0f);
        SceneFlow.Load(NextLevelNumberToLoad);
    }

    void SilenceAllButMusic()
    {
        // Compared by reference so only the music player's own source stays audible; inactive
        // objects are included so their sources stay muted if enabled later.
        AudioSource MusicAudioSource = SB01MusicPlayerScript.GetComponent<AudioSource>();
        AASoundPlayerScript.SilenceUntilNextScene();
        foreach (AudioSource TheAudioSource in
            UnityEngine.Object.FindObjectsByType<AudioSource>(FindObjectsInactive.Include, FindObjectsSortMode.None))
        {
            if (TheAudioSource != MusicAudioSource)
            {
                TheAudioSource.mute = true;
            }
        }
    }

    public void PlayerHasDied()
    {
        StartCoroutine(PlayerHasDiedRoutine());
    }

    IEnumerator PlayerHasDiedRoutine()
    {
        // Places the wreck object where the ship was and activates it.
        PlayerShipDestroyed.transform.position = PlayerShip.position;
        AgentDestruct.UnityCompat.SetActiveRecursively(PlayerShipDestroyed, true);

        SBScoreBoardScript.ShowLevelYouDiedText("You Died");
        SB01MusicPlayerScript.PlayDeathTheme();
        SilenceAllButMusic();

        PlayerScore = SBScoreBoardScript.SendBackScore();

        MainCameraSBScript.StopMovement();
        MainCameraSBScript.StartDeathRotation();
        SBCameraBlackFade.FadeCameraBlack(4.0f, 1);

        // With a life left, one is spent and the scene goes to "YouDied" after the 4 s fade;
        // otherwise the in-progress flag is cleared, music fades over 3.2 s and the high score
        // screen loads after 4 s.
        if (PlayerLivesRemaining > 0)
        {
            PlayerLivesRemaining = PlayerLivesRemaining - 1;
            SaveStats();
            yield return new WaitForSeconds(4.0f);
            SBScoreBoardScript.GUITurnOff();
            SceneFlow.Load("YouDied");
        }
        else if (PlayerLivesRemaining <= 0)
        {
            SBScoreBoardScript.GUITurnOff();
            SaveService.GameIsInProgress = false;
            SaveStats();
            SB01MusicPlayerScript.FadeOutAudio(3.2f);
            yield return new WaitForSeconds(4.0f);
            GameOver();
        }
    }

    public Transform SendPlayerShipLink()
    {
        return PlayerShip;
    }

    public void GameOver()
    {
        SceneFlow.Load("HighScoresScreen");
    }

    public void LoadStats()
    {
        PlayerScore = SaveService.PlayerScore;
        PlayerLivesRemaining = SaveService.PlayerLives;
    }

    public void SaveStats()
    {
        // The scoreboard holds the live score, so the local copy is refreshed before it is
        // written.
        PlayerScore = SBScoreBoardScript.SendBackScore();
        SaveService.LastLevelLoaded = ThisLevelNumber;
        SaveService.PlayerScore = PlayerScore;
        SaveService.PlayerLives = PlayerLivesRemaining;
        SaveService.NextLevelToLoad = NextLevelNumberToLoad;
    }

    //To Unlock Next Level
    public void UnlockNextLevel()
    {
        SaveService.UnlockLevelAfterCompleting(ThisLevelNumber);
    }
}
