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
    // Boots, then loads the station at that scene index with the lives a run has left, as a previous
    // level of the run would (or with no run in progress and those lives left saved); with launch,
    // waits until the player is in and can move.
    static GameHost Station(int index, int lives = 2, bool launch = true, bool runInProgress = true)
    {
        GameHost host = Play.Start();
        SaveService.PlayerLives = lives;
        SaveService.GameIsInProgress = runInProgress;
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
        // With no run in progress the station starts a fresh one, whatever an earlier run left
        // saved or on the board.
        ScoreBoardScript.Score = 5000;
        GameHost host = Station(11, lives: 0, launch: false, runInProgress: false);
        Assert.True(host.Shows("-SPYCAM View-"));
        Assert.True(host.Shows("Station Mission 01"));
        // The spy-cam filter turns in steps about x, each leaving a true rotation.
        Transform filter = GameObject.Find("SpyCamFilter").transform;
        for (int i = 0; i < 6; i++)
        {
            host.Wait(0.5f);
            Assert.Equal(1f, Quaternion.Dot(filter.rotation, filter.rotation), 3);
        }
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
        // The readout and Continue come with the wreck, after the explosion at 7.3 s.
        host.Press("space");
        host.Wait(7f);
        Assert.False(host.Shows("You Did Not Escape"));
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
        // Continue waits for its prompt: the station's readout comes after the explosion.
        host.Press("space");
        host.Wait(3f);
        Assert.False(host.Shows(prompt));
        Assert.Contains(ending, host.LoadedScenes);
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

    // The station's level objects, set going as a level would have them.
    [Fact]
    public void MovingPlatformWaitsItsStopTimeAtAnEndNodeThenHeadsBack()
    {
        GameHost host = Bare.Start();
        // Placed off the route, so it is seen to reach the second waypoint from any start.
        var platform = new GameObject("MovingPlatform");
        platform.transform.position = new Vector3(0f, 0f, 10f);
        platform.SetActive(false);
        var script = platform.AddComponent<MovingPlatformScript>();
        // The four waypoints a unit apart along z; from a random start it makes for the second.
        var tiles = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            tiles[i] = new GameObject("TileTransform0" + (i + 1));
            tiles[i].transform.position = new Vector3(0f, 0f, i);
        }
        (script.TileTransform01, script.TileTransform02, script.TileTransform03, script.TileTransform04) = (tiles[0], tiles[1], tiles[2], tiles[3]);
        platform.SetActive(true);
        Transform t = platform.transform;
        host.Until(() => t.position.z < 1.5f, 1f);
        host.Until(() => t.position.z > 2.99f, 3f);

        host.Wait(1.9f);
        Assert.True(t.position.z > 2.99f);
        host.Wait(0.6f);
        Assert.True(t.position.z < 2.5f);
    }

    [Fact]
    public void IndoorMissileSpriteShowsEachFrameInTurnFromItsFirstActivation()
    {
        GameHost host = Bare.Start();
        var sprite = new GameObject("IndoorMissleDisplay");
        sprite.SetActive(false);
        var mesh = new Mesh();
        mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
        mesh.uv = new Vector2[4];
        MeshFilter filter = sprite.AddComponent<MeshFilter>();
        filter.sharedMesh = mesh;
        sprite.AddComponent<MeshRenderer>();
        sprite.AddComponent<InDoorMissleDisplayScript>();
        sprite.SetActive(true);
        host.Wait(0.1f);

        // Each cycle shows the next of its sequence's eight frames, so within a second all eight
        // are seen.
        var seen = new System.Collections.Generic.List<Vector2>();
        for (int i = 0; i < 50; i++)
        {
            host.Wait(GameHost.FrameSeconds);
            if (!seen.Contains(filter.mesh.uv[0])) seen.Add(filter.mesh.uv[0]);
        }
        Assert.Equal(8, seen.Count);
    }
}
