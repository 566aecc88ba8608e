/*
 * Drives SceneFlow, SaveService and GameObjectPool directly and checks the rules the rest of the
 * game leans on. It covers how level numbers, scene indices and scene names map to each other,
 * what survives a restart, and how the pool hands objects out and takes them back. The save tests
 * write values, restart with Bare.Start on the same prefs path and read them back, so a value
 * passes only if it reached the file.
 */
using System.Collections.Generic;
using System.Linq;
using AgentDestruct;
using AgentDestruct.Host;
using UnityEngine;
using Xunit;

// Starts the game on an empty scene (the game's startup hooks run as in the game), on a prefs file
// of the test's own: for tests that build their own objects.
static class Bare
{
    /// <summary>
    /// Registers a scene called Empty whose builder adds nothing, then starts on it; with no path,
    /// Play.Start makes a fresh temp prefs file, so such tests share no saved values.
    /// </summary>
    public static GameHost Start(string prefsPath = null)
    {
        Engine.RegisterScene("Empty", () => { });
        return Play.Start("Empty", prefsPath);
    }
}

// Issue 2: the rules the jobs rest on (SceneFlow, SaveService, GameObjectPool).
public class CoreTests
{
    [Fact]
    public void SceneFlowMapsLevelsBothWaysAndFallsBackOutOfRange()
    {
        for (int level = 1; level <= 20; level++)
        {
            int index = SceneFlow.IndexForLevelNumber(level);
            string name = SceneFlow.NameForIndex(index);
            // Odd levels are space battles and even levels station missions, each numbered (level
            // + 1) / 2 in two digits: level 3 gives SpaceBattle02, level 4 StationMission02 and
            // level 20 StationMission10.
            Assert.Equal((level % 2 == 1 ? "SpaceBattle" : "StationMission") + ((level + 1) / 2).ToString("00"), name);
            Assert.Equal(index, SceneFlow.IndexForName(name));
            Assert.Equal(level, SceneFlow.LevelNumberForIndex(index));
        }
        Assert.Equal("HighScoresScreen", SceneFlow.NameForIndex(SceneFlow.HighScoresScreen));
        Assert.Equal("MainMenu", SceneFlow.NameForIndex(-1));
        Assert.Equal("MainMenu", SceneFlow.NameForIndex(30));
        // Name lookup is exact, so the lower-case name finds nothing, the same as null.
        Assert.Equal(-1, SceneFlow.IndexForName("mainmenu"));
        Assert.Equal(-1, SceneFlow.IndexForName(null));
        // Level 1 sits at index 10 and level 20 at index 29, as the unlock and load tests use, so
        // indices 9 and 30 fall just outside and carry no level number.
        Assert.Equal(0, SceneFlow.LevelNumberForIndex(9));
        Assert.Equal(0, SceneFlow.LevelNumberForIndex(30));
        Assert.Equal(-1, SceneFlow.IndexForLevelNumber(0));
        Assert.Equal(-1, SceneFlow.IndexForLevelNumber(21));
    }

    [Fact]
    public void LoadOutOfRangeGoesToTheMenuUnpausedInUiModeWithPrefsSaved()
    {
        string prefs = Play.NewPrefsPath();
        GameHost host = Bare.Start(prefs);
        // Paused time and a gameplay input mode are set first, so the test can see the fallback
        // load undo both.
        Time.timeScale = 0f;
        GameInput.SetMode(InputMode.SpaceBattle);
        SaveService.PlayerScore = 777;

        SceneFlow.Load(99);
        host.Wait(0.1f);

        Assert.Equal(new[] { "MainMenu" }, host.LoadedScenes);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(InputMode.UI, GameInput.Mode);
        // The restart reads the prefs back from the file, so 777 is only there if the load wrote
        // it out.
        Bare.Start(prefs);
        Assert.Equal(777, SaveService.PlayerScore);
    }

    [Fact]
    public void FirstRunDefaultsAreWrittenOnceAndReadBackAfterARestart()
    {
        string prefs = Play.NewPrefsPath();
        Bare.Start(prefs);
        SaveService.EnsureFirstRunDefaults();

        Bare.Start(prefs);
        Assert.False(SaveService.IsLevelLocked(1));
        // Range(2, 29) covers levels 2 to 30, so numbers past the last level also read as locked.
        Assert.All(Enumerable.Range(2, 29), level => Assert.True(SaveService.IsLevelLocked(level)));
        Assert.Equal(PortSettings.Instance.firstRunMasterVolume, SaveService.MasterVolume);

        // A later start keeps what the player has since changed.
        SaveService.SetLevelLocked(2, false);
        SaveService.MasterVolume = 8f;
        SaveService.EnsureFirstRunDefaults();
        Assert.False(SaveService.IsLevelLocked(2));
        Assert.Equal(8f, SaveService.MasterVolume);
    }

    [Fact]
    public void UnlocksRumbleScaleAndHighScoresAreReadBackAfterARestart()
    {
        string prefs = Play.NewPrefsPath();
        Bare.Start(prefs);
        SaveService.EnsureFirstRunDefaults();
        SaveService.UnlockLevelAfterCompleting(10);              // level 1 opens level 2
        SaveService.UnlockLevelAfterCompleting(SceneFlow.YouDied); // not a level: nothing
        SaveService.UnlockLevelAfterCompleting(29);              // the last level opens nothing
        PlayerPrefs.SetFloat("RumbleScale", 1.7f);               // a stray value from elsewhere
        SaveService.SetHighScore(0, "BOND", 9000f);
        SaveService.SetHighScore(3, "MONEYPENNY", 1200f);
        // The scene load and a frame run before the restart, since the out-of-range test shows a
        // load saving the prefs.
        SceneFlow.Load("Empty");
        Engine.Frame();

        Bare.Start(prefs);
        Assert.False(SaveService.IsLevelLocked(2));
        Assert.True(SaveService.IsLevelLocked(3));
        Assert.True(SaveService.IsLevelLocked(9));
        // Index 29 is level 20, the last, so completing it leaves level 21 locked.
        Assert.True(SaveService.IsLevelLocked(21));
        // The stray 1.7 reads back as 1, and setting -0.5 stores 0, so the scale stays within 0 to
        // 1 both on read and on write.
        Assert.Equal(1f, SaveService.RumbleScale);
        Assert.Equal(("BOND", 9000f), (SaveService.GetHighScoreName(0), SaveService.GetHighScoreScore(0)));
        Assert.Equal(("MONEYPENNY", 1200f), (SaveService.GetHighScoreName(3), SaveService.GetHighScoreScore(3)));
        Assert.Equal(("", 0f), (SaveService.GetHighScoreName(1), SaveService.GetHighScoreScore(1)));
        SaveService.RumbleScale = -0.5f;
        Assert.Equal(0f, PlayerPrefs.GetFloat("RumbleScale"));
    }

    // Records each Configure the pool sends, per object.
    sealed class ConfigureLog : MonoBehaviour
    {
        public static readonly List<(GameObject go, int arg)> Calls = new List<(GameObject, int)>();
        void Configure(int arg) { Calls.Add((gameObject, arg)); }
    }

    [Fact]
    public void PoolReusesReturnedObjectsRefusesADoubleReturnAndConfiguresEverySpawn()
    {
        Bare.Start();
        ConfigureLog.Calls.Clear();
        GameObject prefab;
        using (Engine.Prefabs())
        {
            prefab = new GameObject("Shot");
            prefab.AddComponent<ConfigureLog>();
        }
        int created = 0;
        // The callback counts each object the pool instantiates; the reuse of a does not call it,
        // so a and c leave the count at 2.
        var pool = new GameObjectPool(prefab, 2, go => created++, false);

        GameObject a = pool.Spawn(new Vector3(1f, 0f, 0f), Quaternion.identity, 7);
        Assert.True(pool.Unspawn(a));
        Assert.False(a.activeSelf);
        // A second return of the same object is refused with false, so the object can't sit in the
        // pool twice.
        Assert.False(pool.Unspawn(a));
        GameObject b = pool.Spawn(new Vector3(0f, 2f, 0f), Quaternion.identity, 8);
        GameObject c = pool.Spawn(Vector3.zero, Quaternion.identity, 9);

        Assert.Same(a, b);
        Assert.True(b.activeSelf);
        Assert.Equal(new Vector3(0f, 2f, 0f), b.transform.position);
        Assert.NotSame(a, c);
        Assert.Equal(2, created);
        Assert.Equal(2, pool.GetActiveCount());
        // Configure runs on every spawn, a reuse included, with that spawn's argument: a gets 7
        // and then 8, and c gets 9.
        Assert.Equal(new[] { (a, 7), (a, 8), (c, 9) }, ConfigureLog.Calls);

        // A pooled object destroyed meanwhile is never handed out again.
        pool.Unspawn(c);
        Object.Destroy(c);
        // Unity carries out a destroy at the end of the frame, so a frame runs before the next
        // spawn to let it take effect.
        Engine.Frame();
        GameObject d = pool.Spawn(Vector3.zero, Quaternion.identity, 10);
        Assert.NotSame(c, d);
        // Unity's overloaded comparison treats a destroyed object as null, so this shows that d is
        // a live object.
        Assert.True(d != null);
    }
}
