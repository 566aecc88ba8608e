/*
 * Plays the menus through key and pad presses on the host, then reads back the shown text, the
 * button labels, the selected object and the saved prefs. Menu starts the game on the main menu
 * and waits for it to come up. OpenConfig and OpenControlsAtKeyboardFire step the focus from the
 * Play button to the settings page and the controls grid. Tests that restart on the same prefs
 * file check what a menu saved, since only values written out survive the new start.
 */
using System.Linq;
using AgentDestruct;
using AgentDestruct.Host;
using UnityEngine;
using Xunit;

// The menus as a player meets them: main menu, help, settings, controls, level select, resume
// prompt and the high-score table.
public class MenuTests
{
    /// <summary>
    /// Play.Start defaults to the MainMenu scene; the 1 s wait lets the menu come up before any
    /// presses are sent.
    /// </summary>
    static GameHost Menu(string prefs = null)
    {
        GameHost host = Play.Start(prefsPath: prefs);
        host.Wait(1f);
        return host;
    }

    static void OpenConfig(GameHost host)
    {
        // Focus starts on Play, so two right presses pass the help button and land on CONFIG.
        host.Press("rightArrow");
        host.Press("rightArrow");
        host.Press("enter");
        host.Wait(0.5f);
    }

    // From the settings page into the controls grid, on the keyboard column's Fire cell.
    static void OpenControlsAtKeyboardFire(GameHost host)
    {
        OpenConfig(host);
        host.Press("downArrow");
        host.Press("enter");
        host.Wait(0.5f);
        foreach (string key in new[] { "rightArrow", "downArrow", "downArrow" }) host.Press(key);
    }

    [Fact]
    public void FirstStartSavesTheDefaultsAndShowsTheMenu()
    {
        string prefs = Play.NewPrefsPath();
        GameHost host = Menu(prefs);

        Assert.Equal(new[] { "PLAY", "?", "CONFIG" }, host.Buttons());
        Assert.True(host.Shows("[Enter] Select"));
        Assert.Equal("PlayNowButton", host.Selected);
        Assert.False(SaveService.IsLevelLocked(1));
        // Range(2, 19) checks that levels 2 to 20 are locked, and the file itself holds
        // Level20Lock, so the defaults were written to disk.
        Assert.All(Enumerable.Range(2, 19), level => Assert.True(SaveService.IsLevelLocked(level)));
        Assert.Equal(5f, SaveService.MasterVolume);
        Assert.Contains("Level20Lock", System.IO.File.ReadAllText(prefs));
    }

    [Fact]
    public void HelpNamesTheKeysAndCancelOrItsButtonReturns()
    {
        GameHost host = Menu();
        host.Press("rightArrow");
        host.Press("enter");
        host.Wait(0.5f);
        Assert.True(host.Shows("use [A]/[D] to steer"));
        Assert.True(host.Shows("press [Space]"));
        Assert.True(host.Shows("hold [W][A][S][D]"));
        Assert.True(host.Shows("press [Escape]"));

        // Escape closes help and puts the focus back on Play; further down, Enter on the help
        // page's own button does the same.
        host.Press("escape");
        host.Wait(0.5f);
        Assert.False(host.Shows("detonate the reactor"));
        Assert.Equal("PlayNowButton", host.Selected);
        host.Press("rightArrow");
        host.Press("enter");
        host.Wait(0.5f);
        Assert.True(host.Shows("detonate the reactor"));
        host.Press("enter");
        host.Wait(0.5f);
        Assert.False(host.Shows("detonate the reactor"));
        Assert.Equal("PlayNowButton", host.Selected);
    }

    [Fact]
    public void SettingsChangeVolumeAtOnceAndSaveOnlyOnReturn()
    {
        string prefs = Play.NewPrefsPath();
        GameHost host = Menu(prefs);
        OpenConfig(host);
        // The Rumble row stays hidden while no pad is connected.
        Assert.False(host.Shows("Rumble"));
        host.Press("leftArrow");
        // One left press lowers the master volume from 5 to 4.5, and the listener hears it at once
        // as 4.5 / 10 = 0.45.
        Assert.Equal(0.45f, AudioListener.volume, 3);

        // Quitting from the settings page leaves the saved volume as it was.
        host = Menu(prefs);
        Assert.Equal(5f, SaveService.MasterVolume);

        OpenConfig(host);
        host.ConnectPad();
        host.Wait(0.2f);
        Assert.True(host.Shows("Rumble"));
        host.Press("leftArrow");
        host.Press("downArrow");
        host.Press("leftArrow");
        // The presses lower the volume, move down to Rumble, lower that too, then leave with
        // Escape; the next start reads back 4.5 and 0.9.
        host.Press("escape");
        host.Wait(0.5f);

        host = Menu(prefs);
        Assert.Equal(4.5f, SaveService.MasterVolume);
        Assert.Equal(0.9f, SaveService.RumbleScale, 3);
    }

    [Fact]
    public void FireRebindIsSavedShownAndLoadedAtTheNextStart()
    {
        string prefs = Play.NewPrefsPath();
        GameHost host = Menu(prefs);
        OpenControlsAtKeyboardFire(host);
        host.Press("enter");
        // Enter arms the Fire cell for rebinding and K is taken as the next key; the binding is
        // saved as an Input System control path.
        host.Press("k");
        Assert.Contains("K", host.Buttons());
        Assert.Contains("<Keyboard>/k", PlayerPrefs.GetString(InputBindings.PrefsKey));

        host = Menu(prefs);
        host.Press("rightArrow");
        host.Press("enter");
        host.Wait(0.5f);
        // After a restart the help text names K, so the saved binding was loaded at startup.
        Assert.True(host.Shows("press [K]"));
    }

    [Fact]
    public void ReservedKeyIsRefusedAndResetRestoresTheDefaults()
    {
        GameHost host = Menu();
        OpenControlsAtKeyboardFire(host);
        // P pauses the space battle, so Fire can't take it.
        host.Press("enter");
        host.Press("p");
        Assert.Equal("[Space]", GameInput.ResolvePrompts("{Fire}"));

        host.Press("enter");
        host.Press("k");
        // K is not reserved, so the same steps bind it.
        Assert.Equal("[K]", GameInput.ResolvePrompts("{Fire}"));
        host.Until(() => host.Buttons().Contains("Reset To Defaults"));
        while (host.Selected != "ResetToDefaultsButton") host.Press("downArrow");
        host.Press("enter");
        host.Press("leftArrow");
        // Reset takes Enter, a left press and a second Enter before the defaults come back.
        host.Press("enter");
        Assert.Equal("[Space]", GameInput.ResolvePrompts("{Fire}"));
        // Focus stays on Reset, not back on the cell rebound before.
        Assert.Equal("ResetToDefaultsButton", host.Selected);
        // Reset removes the saved bindings key rather than writing the defaults over it.
        Assert.False(PlayerPrefs.HasKey(InputBindings.PrefsKey));
    }

    [Fact]
    public void PlayFadesIntoTheLevelSelect()
    {
        GameHost host = Menu();
        host.Press("enter");
        // Play fades out before the level select loads, so up to 4 s is allowed, and the level
        // select must end up as the only scene.
        host.Until(() => host.LoadedScenes.SequenceEqual(new[] { "LevelSelectScreen" }), 4f);
    }

    [Fact]
    public void ResumePromptContinuesTheSavedLevelOrStartsOver()
    {
        GameHost host = Menu();
        PortSettings.Instance.showResumePrompt = true;
        SaveService.GameIsInProgress = true;
        SaveService.LastLevelLoaded = 12;
        host.Press("enter");
        host.Until(() => host.Shows("A Game Already In Progress"), 4f);
        Assert.Equal(new[] { "Continue Game", "Start New Game" }, host.Buttons());
        host.Press("enter");
        // Continue loads the saved index 12, which is level 3, SpaceBattle02.
        host.Until(() => host.Lines.Any(line => line.Contains("SpaceBattle02")), 2f);

        host = Menu();
        PortSettings.Instance.showResumePrompt = true;
        SaveService.GameIsInProgress = true;
        host.Press("enter");
        host.Until(() => host.Shows("A Game Already In Progress"), 4f);
        host.Press("rightArrow");
        // Right and then Enter choose Start New Game, which goes back to the main menu and clears
        // the in-progress flag.
        host.Press("enter");
        host.Until(() => host.LoadedScenes.SequenceEqual(new[] { "MainMenu" }), 2f);
        Assert.False(SaveService.GameIsInProgress);
    }

    [Fact]
    public void LevelSelectLoadsOpenLevelsOnlyAndGoesBack()
    {
        GameHost host = Menu();
        host.Press("enter");
        host.Until(() => host.LoadedScenes.Contains("LevelSelectScreen"), 4f);
        // With fresh prefs only level 1 is open, so the grid shows its button and BACK.
        Assert.Equal(new[] { "1", "BACK" }, host.Buttons());
        host.Press("escape");
        host.Until(() => host.LoadedScenes.Contains("MainMenu"), 4f);
        host.Wait(1f);

        host.Press("enter");
        host.Until(() => host.LoadedScenes.Contains("LevelSelectScreen"), 4f);
        Object.FindFirstObjectByType<LevelSelectMCPScript>().ActOnSelection("Box02");
        host.Wait(3f);
        // Asking for the locked Box02 directly loads nothing within 3 s, while Enter on the open
        // level 1 loads SpaceBattle01.
        Assert.DoesNotContain(host.Lines, line => line.Contains("SpaceBattle02"));
        host.Press("enter");
        host.Until(() => host.Lines.Any(line => line.Contains("SpaceBattle01")), 3f);
    }

    [Fact]
    public void PlacingScoreTakesATypedNameAndContinueReturnsToTheMenu()
    {
        GameHost host = Menu();
        SaveService.PlayerScore = 5000;
        SceneFlow.Load("HighScoresScreen");
        host.Until(() => host.Shows("5000 Is A New High Score"), 3f);
        host.Type("BOND");
        host.Press("enter");
        Assert.True(host.Shows("BOND"));
        // The table is empty, so 5000 places first and the typed name goes to slot 0.
        Assert.Equal("BOND", SaveService.GetHighScoreName(0));
        Assert.Equal(5000f, SaveService.GetHighScoreScore(0));

        host.Press("space");
        host.Until(() => host.LoadedScenes.SequenceEqual(new[] { "MainMenu" }), 4f);
    }

    [Fact]
    public void ScoreBelowTheTableShowsYourScore()
    {
        GameHost host = Menu();
        // Ten entries from 9000 down to 8991 all sit above 10, so the score places nowhere and the
        // screen just reports it.
        for (int i = 0; i < 10; i++) SaveService.SetHighScore(i, "ACE", 9000f - i);
        SaveService.PlayerScore = 10;
        SceneFlow.Load("HighScoresScreen");
        host.Until(() => host.Shows("Your Score : 10"), 3f);
        Assert.True(host.Shows("Press [Any Key] To Play Again"));
    }

    [Fact]
    public void PromptsFollowTheLastUsedDevice()
    {
        GameHost host = Menu();
        host.ConnectPad();
        host.Press("dpad/right");
        // A pad press switches the prompts to pad names, and a keyboard press switches them back.
        Assert.True(host.Shows("[A] Select"));
        host.Press("leftArrow");
        Assert.True(host.Shows("[Enter] Select"));
    }
}
