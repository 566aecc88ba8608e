/*
 * Runs the main menu: it starts the theme music, applies the saved master volume and builds a
 * MainMenuScreen component that calls back into the button methods. CurrentPage tracks the shown
 * page (1 main, 2 help, 3 config), and each handler returns early unless called from the right
 * page. Starting a game fades picture and music over 2 s and then loads the next scene, while the
 * loading flag blocks repeat presses.
 */
using System.Collections;
using AgentDestruct;
using UnityEngine;

public class MainMenuMCPScript : MonoBehaviour
{
    public CameraFadeScript CameraFadeScript;
    public AudioFadeScript AudioFadeScript;
    public MainMenuSoundPlayerScript MainMenuSoundPlayerScript;
    public InstructionsTextScript InstructionsTextScript;
    public MusicPlayerScript MusicPlayerScript;
    public GameObject MainEcho;
    public GameObject MasterLogo;
    public GameObject Echo01;
    public GameObject Echo02;
    public GameObject Echo03;
    public GameObject Echo04;
    public GameObject Echo05;
    public GameObject DifficultyButtonsImage;
    public float TestXPosVal;
    public float TestYPosVal;
    public float TestX2PosVal;
    public float TestY2PosVal;
    [HideInInspector] public GUISkin ADGUISkin, iP4Skin;
    [HideInInspector] public GUIStyle iP3GSStyle, iP4Style, iPadStyle;

    [SerializeField] private MenuStyle menuStyle = new MenuStyle();
    private int CurrentPage = 1;
    private bool loading = false;
    private MainMenuScreen screen;

    // ---------------------------------------------------------------------
    // Entry sequence
    // ---------------------------------------------------------------------
    void Awake()
    {
        MusicPlayerScript.PlayMainTheme();
        SaveService.ApplyMasterVolume();
        // Added at runtime and given this controller and the serialized style, so the screen needs
        // no setup in the scene.
        screen = gameObject.AddComponent<MainMenuScreen>();
        screen.Build(this, menuStyle);
    }

    // ---------------------------------------------------------------------
    // Button entry points
    // ---------------------------------------------------------------------
    public void PlayPressed()
    {
        // CurrentPage stays 1 after Play, so the loading flag is what stops a second press from
        // starting another load.
        if (CurrentPage != 1 || loading) return;
        MainMenuSoundPlayerScript.PlayButtonPress01Sound();
        DelayedGameLoad();
    }

    public void HelpPressed()
    {
        if (CurrentPage != 1) return;
        MainMenuSoundPlayerScript.PlayButtonPress01Sound();
        DeactivateMainMenuObjects();
        CameraFadeScript.FadeOutVideoHalfWay(1f);
        InstructionsTextScript.ShowInstructions();
        CurrentPage = 2;
        screen.ShowPage(2);
    }

    public void ConfigPressed()
    {
        if (CurrentPage != 1) return;
        CameraFadeScript.FadeOutVideoHalfWay(1f);
        MainMenuSoundPlayerScript.PlayButtonPress01Sound();
        DeactivateMainMenuObjects();
        CurrentPage = 3;
        screen.ShowPage(3);
    }

    public void ReturnFromHelp()
    {
        if (CurrentPage != 2) return;
        InstructionsTextScript.HideInstructions();
        CameraFadeScript.FadeInAllVideo(0.5f);
        MainMenuSoundPlayerScript.PlayButtonPress01Sound();
        CurrentPage = 1;
        ActivateMainMenuObjects();
        screen.ShowPage(1);
    }

    public void ReturnFromConfig(float masterVolume, float rumbleScale)
    {
        if (CurrentPage != 3) return;
        CameraFadeScript.FadeInAllVideo(0.5f);
        MainMenuSoundPlayerScript.PlayButtonPress01Sound();
        CurrentPage = 1;
        // The new values are applied at once and then persisted with Save before the main page
        // returns.
        SaveService.MasterVolume = masterVolume;
        SaveService.RumbleScale = rumbleScale;
        SaveService.ApplyMasterVolume();
        SaveService.Save();
        ActivateMainMenuObjects();
        screen.ShowPage(1);
    }

    // ---------------------------------------------------------------------
    // Navigation
    // ---------------------------------------------------------------------
    public void DelayedGameLoad()
    {
        if (loading) return;
        loading = true;
        StartCoroutine(DelayedGameLoadRoutine());
    }

    IEnumerator DelayedGameLoadRoutine()
    {
        // Scene 2 is loaded only when the port settings enable the resume prompt and a saved game
        // is in progress; otherwise LastLevelLoaded is reset to 0 and scene 3 is loaded.
        bool resumePrompt = PortSettings.Instance.showResumePrompt && SaveService.GameIsInProgress;

        if (!resumePrompt)
            SaveService.LastLevelLoaded = 0;
        CameraFadeScript.FadeOutAllVideo(2f);
        MusicPlayerScript.FadeOutAudio(2f);
        // A real-time wait matches the 2 s fades and is unaffected by Time.timeScale, so a zero
        // time scale cannot hold the load back.
        yield return new WaitForSecondsRealtime(2f);
        SceneFlow.Load(
            resumePrompt
                ? 2
                : 3);
    }

    public void ActivateMainMenuObjects()
    {
        SetMainMenuObjects(true);
    }

    public void DeactivateMainMenuObjects()
    {
        SetMainMenuObjects(false);
    }

    private void SetMainMenuObjects(bool active)
    {
        // Only the logo and its five echoes are toggled; MainEcho and DifficultyButtonsImage are
        // left as they are, and unassigned entries are skipped.
        GameObject[] echoes =
        {
            MasterLogo, Echo01, Echo02, Echo03, Echo04, Echo05
        };
        for (int i = 0; i < echoes.Length; i++)
        {
            if (echoes[i] != null)
                UnityCompat.SetActiveRecursively(echoes[i], active);
        }
    }
}
