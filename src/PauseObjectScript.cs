/*
 * Shows a pause menu and freezes play while this component is enabled, and undoes both when the
 * player resumes. OnEnable enters UI input mode, stops rumble, builds the panel and zeroes time
 * scale and audio volume. The panel comes from the UI/PausePanel prefab if it has both named
 * buttons; otherwise it is built in code. Resume, by button, cancel or pause key, restores volume
 * and time scale, notifies the music player and MCP, tears the panel down and deactivates this
 * object. Main Menu instead resets the saved game state and loads the menu scene.
 */
using AgentDestruct;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Stops everything during game-play.
/// </summary>
public class PauseObjectScript : MonoBehaviour
{
    public GameObject MCP;
    public GameObject InterLevelDataTransfer;
    public InterLevelDataTransferScript InterLevelDataTransferScript;
    public GameObject MusicPlayer;

    /// <summary>
    /// The platform specific settings for the game-pause button and game-play area.
    /// </summary>
    [HideInInspector]
    public Rect ResumeRectSize;

    [HideInInspector]
    public Rect GoToMenuRectSize;

    [HideInInspector]
    public Rect iP3GSGamePauseMenuRect;

    [HideInInspector]
    public Rect iP4GamePauseMenuRect;

    [HideInInspector]
    public Rect iPadGamePauseMenuRect;

    [HideInInspector]
    public GUIStyle iP3GSStyle;

    [HideInInspector]
    public GUIStyle iP4Style;

    [HideInInspector]
    public GUIStyle iPadStyle;

    /// <summary>
    /// Used only by the in-code fallback panel; a prefab panel keeps whatever sorting it was
    /// authored with.
    /// </summary>
    private const int PausePanelSortingOrder = 200;

    private GameObject panel;
    private Button resumeButton;
    /// <summary>
    /// True while this component holds a pushed UI input mode, so each push gets exactly one pop.
    /// UnPause pops and then deactivates the object, which runs OnDisable; clearing the flag first
    /// stops OnDisable from popping a second time.
    /// </summary>
    private bool uiModePushed;

    private void OnEnable()
    {
        // Paired with the pop in UnPause or OnDisable, whichever runs first.
        GameInput.PushUiMode();
        uiModePushed = true;
        Rumble.Stop();
        BuildPanel();
        ActivatePause();
    }

    private void OnDisable()
    {
        DestroyPanel();
        if (uiModePushed)
        {
            uiModePushed = false;
            GameInput.PopUiMode();
        }
    }

    private void Update()
    {
        // Once UnPause has destroyed the panel, further cancel or pause presses are ignored here.
        if (!panel) return;

        // Cancel and pause both resume, and the early return skips the selection step on the frame
        // the panel is torn down.
        if (GameInput.CancelPressedThisFrame || GameInput.UiPausePressedThisFrame)
        {
            ResumeFromButton();
            return;
        }

        // If the EventSystem loses its selection, for example after a click on empty space, the
        // resume button is reselected so keyboard or gamepad navigation keeps working.
        EventSystem es = EventSystem.current;
        if (es != null && resumeButton != null
            && es.currentSelectedGameObject == null)
        {
            es.SetSelectedGameObject(resumeButton.gameObject);
        }
    }

    public void ActivatePause()
    {
        if (MusicPlayer)
            MusicPlayer.BroadcastMessage("PausePlayBack");

        // A time scale of 0 stops scaled-time movement, physics and WaitForSeconds waits across
        // the game until UnPause or GoToMainMenu sets it back.
        AudioListener.volume = 0;
        Time.timeScale = 0;
    }

    public void UnPause()
    {
        // Restore the player's master volume, which ActivatePause() zeroed out via
        // AudioListener.volume.
        SaveService.ApplyMasterVolume();
        // Set to 1 regardless of the scale before pausing.
        Time.timeScale = 1;

        if (MusicPlayer)
            MusicPlayer.BroadcastMessage("UnPausePlayBack");
        if (MCP)
            MCP.BroadcastMessage("UnPauseCalled");

        DestroyPanel();

        if (uiModePushed)
        {
            uiModePushed = false;
            GameInput.PopUiMode();
        }

        // Deactivation fires OnDisable, whose DestroyPanel finds the panel already gone and whose
        // pop is skipped because the flag is already clear.
        UnityCompat.SetActiveRecursively(this.gameObject, false);
    }

    public void GoToMainMenu()
    {
        SaveService.PlayerScore = 0;
        SaveService.PlayerLives = 0;
        SaveService.GameIsInProgress = false;
        // Time scale is global and carries into the next scene, so it is reset before loading the
        // menu.
        Time.timeScale = 1;

        SceneFlow.Load("MainMenu");
    }

    private void ResumeFromButton()
    {
        // Shared by the Resume button and the cancel and pause keys. After UnPause, the MCP object
        // itself also gets GameUnPaused; unlike the earlier broadcast, this goes to that object
        // only, not its children, and having no receiver is allowed.
        UnPause();
        if (MCP)
            MCP.SendMessage("GameUnPaused", SendMessageOptions.DontRequireReceiver);
    }

    // ---------------------------------------------------------------- UI build

    private void BuildPanel()
    {
        // Clears any panel left from an earlier enable before a new one is made.
        DestroyPanel();
        RuntimeUi.EnsureEventSystem();

        GameObject prefab = Resources.Load<GameObject>("UI/PausePanel");
        Button mainMenu = null;
        if (prefab != null)
        {
            panel = Instantiate(prefab);
            // Inactive children are included, and buttons are matched by exact object name.
            Button[] buttons = panel.GetComponentsInChildren<Button>(true);
            foreach (Button b in buttons)
            {
                if (b.name == "ResumeButton") resumeButton = b;
                else if (b.name == "MainMenuButton") mainMenu = b;
            }
            if (resumeButton != null) resumeButton.onClick.AddListener(ResumeFromButton);
            if (mainMenu != null) mainMenu.onClick.AddListener(GoToMainMenu);
        }
        // A missing prefab, or a prefab without either named button, falls back to the in-code
        // panel. The partly wired instance is destroyed first, which also clears resumeButton.
        if (panel == null || resumeButton == null || mainMenu == null)
        {
            DestroyPanel();
            BuildPanelInCode();
        }

        // Gives gamepad and keyboard users a starting selection.
        if (EventSystem.current != null && resumeButton != null)
            EventSystem.current.SetSelectedGameObject(resumeButton.gameObject);
    }

    private void BuildPanelInCode()
    {
        UiSettings ui = UiSettings.Instance;

        // Pause sits above the HUD/overlay so it always dims and captures input.
        Canvas canvas = RuntimeUi.CreateCanvas("PausePanel", PausePanelSortingOrder, false);
        panel = canvas.gameObject;
        RectTransform root = (RectTransform)canvas.transform;

        // Dim entire screen.
        var dim = RuntimeUi.CreateImage(root, "Dim", PaletteRole.PauseDim);
        RectTransform dimRt = dim.rectTransform;
        dimRt.anchorMin = Vector2.zero;
        dimRt.anchorMax = Vector2.one;
        dimRt.offsetMin = Vector2.zero;
        dimRt.offsetMax = Vector2.zero;

        float pad = ui.panelPadding;

        // Centered panel backing the two buttons.
        var panelImg = RuntimeUi.CreateImage(root, "Panel", PaletteRole.MenuPanel);
        RectTransform panelRt = panelImg.rectTransform;
        panelRt.anchorMin = panelRt.anchorMax = new Vector2(0.5f, 0.5f);
        panelRt.pivot = new Vector2(0.5f, 0.5f);
        // Width is one button plus padding on both sides. Height is two buttons plus three
        // paddings: above, between and below. With buttonHeight 60 and padding 20 that is 180.
        panelRt.sizeDelta = new Vector2(ui.buttonMinWidth + pad * 2f, ui.buttonHeight * 2f + pad * 3f);
        panelRt.anchoredPosition = Vector2.zero;

        // Button text reuses the font size of the HUD Message slot.
        float btnSize = ui.FindSlot(HudSlot.Message).fontSize;

        // Two stacked buttons inside the panel: Resume above MainMenu.
        resumeButton = RuntimeUi.CreateButton(panelImg.transform, "ResumeButton",
            "Resume Game", btnSize, ResumeFromButton);

        Button mainMenu = RuntimeUi.CreateButton(panelImg.transform, "MainMenuButton",
            "Main Menu", btnSize, GoToMainMenu);

        // Stacked vertically, centered on the panel.
        PlaceStacked((RectTransform)resumeButton.transform, ui, 1);
        PlaceStacked((RectTransform)mainMenu.transform, ui, -1);
    }

    private static void PlaceStacked(RectTransform rt, UiSettings ui, int slot)
    {
        rt.anchorMin = rt.anchorMax = new Vector2(0.5f, 0.5f);
        rt.pivot = new Vector2(0.5f, 0.5f);
        rt.sizeDelta = new Vector2(ui.buttonMinWidth, ui.buttonHeight);
        // The slot is +1 or -1, so the centers sit at ±(buttonHeight + padding)/2. With 60 and 20
        // they sit at ±40, leaving a 20 gap between the buttons and 20 to each panel edge at ±90.
        rt.anchoredPosition = new Vector2(0f, slot * (ui.buttonHeight + ui.panelPadding) * 0.5f);
    }

    private void DestroyPanel()
    {
        // Unity's object truth test also treats an already destroyed panel as absent. Clearing
        // resumeButton stops Update from reselecting a button on a dead panel.
        if (panel) Destroy(panel);
        panel = null;
        resumeButton = null;
    }
}
