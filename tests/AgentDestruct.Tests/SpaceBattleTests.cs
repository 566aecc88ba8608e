using System;
using System.Collections.Generic;
using System.Linq;
using AgentDestruct;
using AgentDestruct.Host;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// SpaceBattle01 played through the host. The builder's level: the ship starts at z 0 in the lane
// x 0 and flies +Z at 2 units a second; large asteroid, small asteroid, star, mystery cube, pyramid,
// mine, drone, patrol mine stand in the lane every 4 units from z 6; the bonus gem at x 2.5, z 12;
// the goal at z 40.
public class SpaceBattleTests
{
    static Transform Ship => GameObject.Find("PlayerShip").transform;

    static int Score => GameObject.Find("ScoreBoard").GetComponent<SBScoreBoardScript>().SendBackScore();

    // The first level, launched with the keyboard's Skip Intro.
    static GameHost Launched()
    {
        GameHost host = Play.Start("SpaceBattle01");
        host.Press("enter");
        return host;
    }

    // Runs the game until the condition holds or the time is up; says which.
    static bool Within(GameHost host, Func<bool> condition, float seconds)
    {
        for (float t = 0f; t < seconds && !condition(); t += GameHost.FrameSeconds) host.Wait(GameHost.FrameSeconds);
        return condition();
    }

    [Theory]
    [InlineData("buttonSouth")]
    [InlineData("start")]
    [InlineData(null)]
    public void IntroShowsTheTitleThenSkipIntroOrTheFlyInLaunches(string skipButton)
    {
        GameHost host = Play.Start("SpaceBattle01");
        host.ConnectPad();
        host.Until(() => host.Shows("Entering Station Defense 01"), 1f);
        host.Wait(1f);
        Assert.Equal(0f, Ship.position.z);

        if (skipButton != null) host.Press(skipButton);
        host.Until(() => Ship.position.z > 0.1f, skipButton != null ? 0.1f : 3.5f);
        Assert.True(host.Shows("Score: 0\nLives: 2"));
        Assert.False(host.Shows("Entering"));
        // The press that skips is not also read as Pause.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EachShotTakesTheNextObjectInTheLaneForItsPointsAndSteeringMovesTheShipSideways()
    {
        GameHost host = Launched();
        GameObject drone = GameObject.Find("CircDefenseDronePreFab");
        var gains = new List<int>();
        while (drone.activeSelf && gains.Count < 20)
        {
            int before = Score;
            host.Press("space");
            Within(host, () => Score != before, 1.5f);
            gains.Add(Score - before);
        }
        // Asteroids, star, cube, pyramid, mine; the drone scores on its second hit only.
        Assert.Equal(new[] { 120, 200, 150, 500, 125, 300, 500 }, gains.Where(g => g != 0));
        Assert.Equal(0, gains[gains.Count - 2]);
        Assert.True(host.Shows("Score: 1895"));

        float x = Ship.position.x;
        host.Hold("d");
        host.Wait(0.5f);
        host.Release("d");
        float afterRight = Ship.position.x;
        host.Hold("leftArrow");
        host.Wait(0.5f);
        host.Release("leftArrow");
        Assert.True(afterRight - x > 1f);
        Assert.True(Ship.position.x < afterRight);
    }

    [Fact]
    public void FlyingIntoTheBonusAdds100AndRumblesThePad()
    {
        GameHost host = Launched();
        host.ConnectPad();
        GameObject gem = GameObject.Find("BonusDiamond");
        // The gem is off the lane to the right.
        host.Hold("dpad/right");
        host.Until(() => !gem.activeSelf, 8f);
        Assert.Equal(100, Score);
        Assert.True(Gamepad.current.highFrequencyMotorSpeed > 0f);
    }

    [Fact]
    public void ADeathCostsALifeAndYouDiedReloadsTheLevelWithScoreAndLivesKept()
    {
        GameHost host = Launched();
        // Straight on: the large asteroid rammed (120) and the small one take the shield, the
        // star destroys the ship.
        host.Until(() => host.Shows("You Died"), 10f);
        Assert.NotNull(GameObject.Find("PlayerShipDestroyed"));
        Assert.Equal((1, 120, 10), (SaveService.PlayerLives, SaveService.PlayerScore, SaveService.LastLevelLoaded));

        host.Until(() => host.Lines.Contains("== scene YouDied"), 5f);
        host.Until(() => host.LoadedScenes.SequenceEqual(new[] { "SpaceBattle01" }) && Ship.position.z > 0.1f, 0.5f);
        Assert.True(host.Shows("Score: 120\nLives: 1"));
    }

    [Fact]
    public void WithNoLivesLeftADeathEndsTheRunOnTheHighScores()
    {
        GameHost host = Play.Start();
        SaveService.PlayerLives = 0;
        SaveService.PlayerScore = 700;
        SaveService.LastLevelLoaded = 10;
        SceneFlow.Load(10);
        host.Until(() => host.LoadedScenes.Contains("SpaceBattle01"), 1f);

        host.Until(() => host.LoadedScenes.Contains("HighScoresScreen"), 15f);
        Assert.False(SaveService.GameIsInProgress);
        Assert.Equal(820, SaveService.PlayerScore);
        Assert.DoesNotContain("== scene YouDied", host.Lines);
    }

    [Fact]
    public void ReachingTheGoalScoresUnlocksTheNextLevelAndLoadsTheStation()
    {
        GameHost host = Play.Start("SpaceBattle01");
        SaveService.EnsureFirstRunDefaults();
        host.Press("enter");
        // Out of the lane, away from the gem.
        host.Hold("a");
        host.Until(() => host.Shows("Objective Reached"), 25f);
        host.Until(() => host.LoadedScenes.Contains("StationMission01"), 5f);
        Assert.Equal(2000, SaveService.PlayerScore);
        Assert.False(SaveService.IsLevelLocked(2));
    }

    [Fact]
    public void PauseStopsTimeResumeContinuesAndMainMenuClearsTheRun()
    {
        GameHost host = Launched();
        host.Press("escape");
        float z = Ship.position.z;
        host.Wait(1f);
        Assert.Equal((0f, z), (Time.timeScale, Ship.position.z));
        Assert.True(host.Shows("Resume Game") && host.Shows("Main Menu"));

        host.Press("enter");
        host.Wait(0.5f);
        Assert.False(host.Shows("Resume Game"));
        Assert.True(Ship.position.z > z + 0.5f);

        host.Press("p");
        host.Press("downArrow");
        host.Press("enter");
        host.Until(() => host.LoadedScenes.Contains("MainMenu"), 1f);
        Assert.Equal((0, 0, false), (SaveService.PlayerScore, SaveService.PlayerLives, SaveService.GameIsInProgress));
    }
}
