using System.Linq;
using AgentDestruct;
using AgentDestruct.Host;
using UnityEngine;
using Xunit;

// Issue 10: the station missions as a player plays them. The player beams in at the origin; Move
// right walks the corridor to the waypoint and the reactor, Move up enters the guarded room, Move
// down steps off the floor.
public class StationTests
{
    // Boots, then loads the station at that scene index with the lives a run has left, as the level
    // select or a previous level would; with launch, waits until the player is in and can move.
    static GameHost Station(int index, int lives = 2, bool launch = true)
    {
        GameHost host = Play.Start();
        SaveService.PlayerLives = lives;
        SceneFlow.Load(index);
        host.Wait(0.1f);
        if (launch)
        {
            host.Until(() => Player() != null, 1f);
            host.Wait(1.5f);
        }
        return host;
    }

    static GameObject Player() { return GameObject.Find("Player"); }

    static bool Shocked() { return Player().GetComponentInChildren<Animation>().IsPlaying("Shocked"); }

    static void Walk(GameHost host, string key, System.Func<bool> until, float maxSeconds)
    {
        host.Hold(key);
        host.Until(until, maxSeconds);
        host.Release(key);
    }

    [Fact]
    public void FirstStationShowsTheSpyCamUntilSkipIntroThenLaunches()
    {
        GameHost host = Station(11, launch: false);
        Assert.True(host.Shows("-SPYCAM View-"));
        Assert.True(host.Shows("Station Mission 01"));
        host.Wait(3f);
        Assert.Equal(new[] { "StationMission01" }, host.LoadedScenes);

        host.Press("space");
        host.Until(() => host.Shows("Get To The Reactor Control Panel"), 3f);
        Assert.Contains("UniversalSwipeControls", host.LoadedScenes);
        Assert.True(host.Shows("Score:\n0\nLives\n2"));
        Assert.False(host.Shows("-SPYCAM View-"));
    }

    [Fact]
    public void PadStickWalksThePlayerToTheWaypointWhichSavesTheCheckpoint()
    {
        GameHost host = Station(13);
        host.ConnectPad();
        Walk(host, "leftStick/x", () => SaveService.NextLevelToLoad == 14, 2f);
        Assert.InRange(Player().transform.position.z, 4f, 5f);
        Assert.Equal(13, SaveService.LastLevelLoaded);
        Assert.Equal(2, SaveService.PlayerLives);
    }

    [Fact]
    public void HitsRaiseTheShieldAndTheThirdKillsThenTheLevelRestarts()
    {
        GameHost host = Station(13);
        int hits = 0;
        bool shocked = false;
        bool Hits(int count)
        {
            if (Shocked() && !shocked) hits++;
            shocked = Shocked();
            return hits >= count;
        }
        // Into the room: the death ball by the door, then the work robot on the way.
        host.Hold("w");
        host.Until(() => Hits(1), 2f);
        host.Wait(1f);
        Assert.False(host.Shows("You Died"));
        host.Until(() => Hits(2), 6f);
        host.Release("w");
        // Back through the death ball.
        Walk(host, "s", () => host.Shows("You Died"), 6f);
        Assert.Equal(1, SaveService.PlayerLives);
        host.Until(() => host.LoadedScenes.Contains("YouDied"), 5f);
        host.Until(() => Player() != null, 1f);
        Assert.Equal(new[] { "StationMission02", "UniversalSwipeControls" }, host.LoadedScenes);
    }

    [Fact]
    public void FallingWithNoLivesLeftEndsTheRunAtTheHighScores()
    {
        GameHost host = Station(13, lives: 0);
        Walk(host, "s", () => host.Shows("You Died"), 3f);
        host.Until(() => host.LoadedScenes.Contains("HighScoresScreen"), 5f);
        Assert.False(SaveService.GameIsInProgress);
    }

    [Fact]
    public void ReactorStartsTheVoiceAndTheCountdownAndRunningOutExplodesTheStationWithThePlayer()
    {
        GameHost host = Station(13);
        Walk(host, "rightArrow", () => host.Shows("Return To The Beam In Point"), 4f);
        var voice = GameObject.Find("SelfDestructVoicePlayer").GetComponent<AudioSource>();
        host.Until(() => voice.isPlaying, 1.5f);
        Assert.Contains(host.VisibleTexts(), t => t.name == "Hud_Countdown");
        host.Wait(7f);
        Assert.Equal(new[] { "StationMission02", "UniversalSwipeControls" }, host.LoadedScenes);
        host.Until(() => host.LoadedScenes.Contains("StationExplodesPlayerDies"), 1.5f);
        // Dying after the reactor still unlocks the next level.
        Assert.False(SaveService.IsLevelLocked(SceneFlow.LevelNumberForIndex(13) + 1));
        host.Until(() => host.Shows("You Did Not Escape"), 2f);
        host.Press("space");
        host.Until(() => host.LoadedScenes.Contains("SpaceBattle03"), 3f);
    }

    [Fact]
    public void TheExitDoesNothingBeforeTheReactor()
    {
        GameHost host = Station(13);
        Walk(host, "d", () => Player().transform.position.z > 2f, 1f);
        Walk(host, "a", () => Player().transform.position.z < 0.5f, 1f);
        host.Wait(4f);
        Assert.Equal(new[] { "StationMission02", "UniversalSwipeControls" }, host.LoadedScenes);
    }

    [Theory]
    [InlineData(13, "StationExplodesScene", "Objective Completed", "SpaceBattle03")]
    [InlineData(29, "GameFinishedScene", "To Continue", "HighScoresScreen")]
    public void ExitAfterTheReactorBeamsOutUnlocksTheNextLevelAndContinueMovesOn(int index, string ending, string prompt, string next)
    {
        GameHost host = Station(index);
        Walk(host, "d", () => host.Shows("Return To The Beam In Point"), 4f);
        Walk(host, "a", () => host.LoadedScenes.Contains(ending), 8f);
        // The last level has no next one to unlock.
        Assert.Equal(index < SceneFlow.LastLevelIndex, !SaveService.IsLevelLocked(SceneFlow.LevelNumberForIndex(index) + 1));
        // The station's points count on top of what the board showed.
        Assert.True(SaveService.PlayerScore >= 2400);
        host.Until(() => host.Shows(prompt), 6f);
        host.Press("space");
        host.Until(() => host.LoadedScenes.Contains(next), 3f);
    }

    [Fact]
    public void PauseFreezesTheStationAndResumesEachTime()
    {
        GameHost host = Station(13);
        for (int i = 0; i < 2; i++)
        {
            host.Press("escape");
            Assert.True(host.Shows("Resume Game"));
            Assert.Equal(0f, Time.timeScale);
            host.Hold("d");
            host.Wait(1f);
            host.Release("d");
            Assert.Equal(0f, Player().transform.position.z);
            host.Press("escape");
            Assert.False(host.Shows("Resume Game"));
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
