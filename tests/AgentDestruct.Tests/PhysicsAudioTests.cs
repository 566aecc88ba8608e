/*
 * Builds asteroids and a pooled sound player by hand on the empty scene and lets the host's
 * physics and audio run them. The asteroid theory flies a tagged rigidbody into a boxed asteroid
 * and reads the score board. The sound test makes a prefab and lets the central controller build
 * its reserves. It then follows one player from playing to its return to the pool, and on to its
 * reuse after a scene load.
 */
using AgentDestruct.Host;
using UnityEngine;
using Xunit;

// Issue 4: collisions reaching the game's scoring, and pooled sounds going back to their pool.
public class PhysicsAudioTests
{
    /// <summary>
    /// A small asteroid scores 200 from a bullet and ignores the ship itself; a large one scores
    /// 120 from either.
    /// </summary>
    [Theory]
    [InlineData(false, "PlayerBullet", 200)]
    [InlineData(false, "Player", 0)]
    [InlineData(true, "PlayerBullet", 120)]
    [InlineData(true, "Player", 120)]
    public void AsteroidScoresAndGoesOnlyWhenItsHittersRunIntoIt(bool large, string hitterTag, int expectedScore)
    {
        GameHost host = Bare.Start();
        var cc = new GameObject("CentralController").AddComponent<CentralControllerScript>();
        var board = new GameObject("SBScoreBoard").AddComponent<SBScoreBoardScript>();
        var asteroid = new GameObject("Asteroid");
        // Unit boxes three units apart touch once the hitter has moved 2 units, which takes 0.4 s
        // at 5 units a second, well within the 1 s wait.
        asteroid.transform.position = new Vector3(0f, 0f, 3f);
        asteroid.AddComponent<BoxCollider>();
        if (large)
        {
            var script = asteroid.AddComponent<AsteroidLargeScript>();
            script.SetCentralControllerConnection(cc);
            script.SetScoreBoardScriptConnection(board);
        }
        else
        {
            var script = asteroid.AddComponent<AsteroidSmallScript>();
            script.SetCentralControllerConnection(cc);
            script.SetScoreBoardScriptConnection(board);
        }

        var hitter = new GameObject("Hitter") { tag = hitterTag };
        hitter.AddComponent<BoxCollider>();
        var body = hitter.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.linearVelocity = new Vector3(0f, 0f, 5f);
        host.Wait(1f);

        Assert.Equal(expectedScore, board.SendBackScore());
        // The asteroid is deactivated exactly when it has scored.
        Assert.Equal(expectedScore == 0, asteroid.activeSelf);
    }

    [Fact]
    public void PooledSoundPlayerPlaysItsClipThenReturnsToThePool()
    {
        GameHost host = Bare.Start();
        var cc = new GameObject("CentralController").AddComponent<CentralControllerScript>();
        using (Engine.Prefabs())
        {
            var prefab = new GameObject("AASoundPlayerPreFab");
            prefab.AddComponent<AudioSource>().playOnAwake = false;
            var player = prefab.AddComponent<AASoundPlayerScript>();
            // 22050 samples at 44100 Hz make each clip 0.5 s long, which is why the player is
            // still active at 0.4 s and gone by 0.6 s.
            player.SmallExplosion = AudioClip.Create("SmallExplosion", 22050, 1, 44100, false);
            player.BonusPickUp = AudioClip.Create("BonusPickUp", 22050, 1, 44100, false);
            cc.AASoundPlayerPreFab = prefab;
        }
        cc.CreateObjectReserves();
        // FindObjectsByType skips inactive objects by default, so finding none shows the reserves
        // are built inactive.
        Assert.Empty(Object.FindObjectsByType<AASoundPlayerScript>(FindObjectsSortMode.None));

        // Silenced (as after the ship's destruction) until the next scene.
        AASoundPlayerScript.SilenceUntilNextScene();
        cc.CreateAASoundPlayer(Vector3.zero, Quaternion.identity, 1);
        AASoundPlayerScript playing = Assert.Single(Object.FindObjectsByType<AASoundPlayerScript>(FindObjectsSortMode.None));
        AudioSource source = playing.GetComponent<AudioSource>();
        // While silenced, the player still plays its clip, only muted.
        Assert.True(source.isPlaying && source.mute);
        Assert.Equal("SmallExplosion", source.clip.name);
        host.Wait(0.4f);
        Assert.True(playing.gameObject.activeSelf);
        host.Wait(0.2f);
        Assert.False(playing.gameObject.activeSelf);

        // Back in the pool: after a scene load ends the silence, the next sound reuses that player,
        // heard.
        Object.DontDestroyOnLoad(cc.gameObject);
        // Both objects are kept through the scene load so the same pooled player can be handed out
        // again.
        Object.DontDestroyOnLoad(playing.gameObject);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Empty");
        host.Wait(0.1f);
        // The argument 1 chose SmallExplosion; 10 chooses BonusPickUp.
        cc.CreateAASoundPlayer(Vector3.zero, Quaternion.identity, 10);
        Assert.Same(playing, Assert.Single(Object.FindObjectsByType<AASoundPlayerScript>(FindObjectsSortMode.None)));
        Assert.False(source.mute);
        Assert.Equal("BonusPickUp", source.clip.name);
        Assert.Equal(0.16f, source.volume, 3);
    }
}
