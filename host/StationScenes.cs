// The start, doing the engine's part: the station scenes. StationMission01..10 (one builder told the
// level's scene index): the level controller with its HUD, sound, pause and pool objects, the spy-cam
// pre-show and one of each scripted station object; UniversalSwipeControls, the player every station
// loads on top of itself; the two scenes where the station explodes; GameFinishedScene after the last.
// The station's floor top is y 0. The player beams in at the origin (the exit is there too); Move
// right (+z) walks the corridor past the waypoint and a bonus to the reactor; Move up (-x) leads
// through the door into the guarded room (death ball, robots, turret), whose wall keeps the turrets'
// fire out of the corridor; Move down or left steps off the corridor's floor onto the fall catcher.
using System.Reflection;
using UnityEngine;

namespace AgentDestruct.Host
{
    static partial class Scenes
    {
        static partial void RegisterStations()
        {
            for (int index = SceneFlow.FirstLevelIndex + 1; index <= SceneFlow.LastLevelIndex; index += 2)
            {
                int level = index;
                Engine.RegisterScene(SceneFlow.NameForIndex(level), () => StationMission(level));
            }
            Engine.RegisterScene("UniversalSwipeControls", UniversalSwipeControls);
            Engine.RegisterScene("StationExplodesScene", StationExplodesScene);
            Engine.RegisterScene("StationExplodesPlayerDies", StationExplodesPlayerDies);
            Engine.RegisterScene("GameFinishedScene", GameFinishedScene);
        }

        static void StationMission(int index)
        {
            var mcp = new GameObject("Egypt01MCP");
            var station = mcp.AddComponent<Egypt01MCP>();
            station.ThisLevelNumber = index;
            station.NextLevelNumberToLoad = index + 1;
            // The first station holds its spy-cam pre-show until Skip Intro; the others keep the
            // script's mode 1 and launch at once.
            if (index == SceneFlow.FirstLevelIndex + 1)
            {
                typeof(Egypt01MCP).GetField("LevelConstructionMode", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(station, 2);
            }

            // The pre-show: a camera over the station (tagged so the launch removes it) with the
            // static filter and a fade in front, and the captions.
            Camera spyCam = MainCamera("Main Camera", new Vector3(0f, 14f, -10f));
            spyCam.tag = "LevelPreShow";
            spyCam.transform.LookAt(new Vector3(0f, 0f, 4f));
            station.SpyCamFadeScript = FadePlane<CameraFadeScript>(spyCam);
            station.SpyCamFilter = FadePlane<SpyCamFilterScript>(spyCam).gameObject;
            station.SpyCamFilter.name = "SpyCamFilter";
            station.SpyCamText = Make<SpyCamText>("SpyCamText").gameObject;
            var title = Make<LevelStartTextScript>("LevelStartText");
            title.LevelStartText = "Station Mission " + (SceneFlow.LevelNumberForIndex(index) / 2).ToString("00");
            station.LevelStartText = title.gameObject;
            var subtitle = Make<LevelStartSubTextScript>("LevelStartSubText");
            subtitle.LevelStartSubText = "Destroy The Reactor";
            station.LevelStartSubText = subtitle.gameObject;

            station.SkyBox = Make<SkyBoxRecallRotation>("SkyBox").gameObject;
            station.AlertTextScript = Make<AlertTextScript>("AlertText");
            station.AlertTextObject = station.AlertTextScript.gameObject;
            station.ScoreBoardScript = Make<ScoreBoardScript>("ScoreBoard");
            station.CountDownTimerScript = Voice<CountDownTimerScript>("CountDownTimer", 0.3f);
            station.CountDownTimerScript.MCP = mcp;
            station.SelfDestructVoicePlayerScript = Voice<SelfDestructVoicePlayerScript>("SelfDestructVoicePlayer", 2f);
            station.MusicPlayerScript = Music();
            station.PauseControlObject = PauseObject(mcp, station.MusicPlayerScript.gameObject);
            station.CentralControllerScript = CentralController(mcp);

            // Floors and walls: the corridor (x -3..3, z -1..18), the room (x -18..-3, z -4..14),
            // the room's wall on the corridor side with its door at z -1..1, and its far wall.
            Art.Box("CorridorFloor", new Vector3(0f, -0.25f, 8.5f), new Vector3(6f, 0.5f, 19f));
            Art.Box("RoomFloor", new Vector3(-10.5f, -0.25f, 5f), new Vector3(15f, 0.5f, 18f));
            Art.Box("RoomWall", new Vector3(-3.25f, 2f, -2.5f), new Vector3(0.5f, 4f, 3f));
            Art.Box("RoomWall", new Vector3(-3.25f, 2f, 7.5f), new Vector3(0.5f, 4f, 13f));
            Art.Box("FarWall", new Vector3(-18.25f, 2f, 5f), new Vector3(0.5f, 4f, 18f));

            // The corridor: beam-in point and exit, waypoint, bonus, reactor; the catcher below all.
            Trigger<EntranceExitScript>("EntranceExit", new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 2f));
            Trigger<WayPointTriggerScript>("WayPointTrigger", new Vector3(0f, 1f, 5f), new Vector3(6f, 2f, 1f));
            var bonus = Trigger<SMBonusDiamondScript>("SMBonusDiamond", new Vector3(0f, 1f, 9f), Vector3.one);
            bonus.tag = "Bonus";
            bonus.RisingStarsSpawnPoint = Point("RisingStarsSpawnPoint", bonus.transform, Vector3.up);
            Trigger<ReactorTriggerScript>("ReactorTrigger", new Vector3(0f, 1f, 15f), new Vector3(6f, 2f, 1f));
            Trigger<FallCatcherScript>("FallCatcher", new Vector3(0f, -8f, 0f), new Vector3(200f, 2f, 200f));

            // The room: a death ball by the door, a work robot patrolling the way in, a defense robot
            // patrolling along the wall with its turret, and a fixed turret.
            Trigger<DeathBallScript>("DeathBall", new Vector3(-6f, 1f, 0f), Vector3.one);
            var worker = Trigger<WorkRobotScript>("WorkRobot", new Vector3(-10f, 1f, 0f), Vector3.one);
            var workerBody = worker.gameObject.AddComponent<Rigidbody>();
            workerBody.isKinematic = true;
            // A hit frees the body; without floor contact in the stand-in it would sink for good.
            workerBody.useGravity = false;
            var workerSound = worker.gameObject.AddComponent<AudioSource>();
            workerSound.playOnAwake = false;
            worker.RobotSoundLoop = Art.Silence("RobotSoundLoop", 2f);
            GameObject[] workPoints = Waypoints("WorkRobotWayPoint", new Vector3(-10f, 1f, 0f), new Vector3(-2f, 0f, 0f));
            worker.ExternalWayPoint01 = workPoints[0];
            worker.ExternalWayPoint02 = workPoints[1];
            worker.ExternalWayPoint03 = workPoints[2];
            worker.ExternalWayPoint04 = workPoints[3];

            var robot = Trigger<DefenseRobotMovementScript>("DefenseRobot", new Vector3(-8f, 1f, 4f), Vector3.one);
            GameObject[] tiles = Waypoints("DefenseRobotTile", new Vector3(-8f, 1f, 4f), new Vector3(0f, 0f, 3f));
            robot.TileTransform01 = tiles[0];
            robot.TileTransform02 = tiles[1];
            robot.TileTransform03 = tiles[2];
            robot.TileTransform04 = tiles[3];
            var robotTurret = Waiting(Voice<DefenseRobotRotationFireScript>("DefenseRobotTurret", 1f));
            robotTurret.transform.SetParent(robot.transform, false);
            robotTurret.transform.localPosition = new Vector3(0f, 0.5f, 0f);
            // The shoot point keeps facing the player, and the missiles leave along it.
            Transform shootPoint = Point("ShootPoint", robotTurret.transform, new Vector3(0f, 0f, 0.8f));
            Waiting(shootPoint.gameObject.AddComponent<DRobotBulletSpawnScript>());
            robotTurret.BulletGenerationPoint = shootPoint.gameObject;

            var turret = Waiting(Art.Quad("Turret01", new Vector3(-5f, 2.23f, 6f)).AddComponent<Turret01Script>());
            turret.BulletGenerationPoint = Point("BulletGenerationPoint", turret.transform, new Vector3(0f, 0f, 0.8f)).gameObject;
            // The scene's firing interval: at the script's 90 s a player would never see a shot.
            turret.TimeBetweenFiring = 4f;
        }

        // A scripted trigger the player walks into; the level controller links itself to it (tag Enemy).
        static T Trigger<T>(string name, Vector3 position, Vector3 size) where T : Component
        {
            GameObject go = Art.Box(name, position, size, true);
            go.tag = "Enemy";
            return go.AddComponent<T>();
        }

        // Tagged for the player's and the pool hub's links, sent once the player is in.
        static T Waiting<T>(T script) where T : Component
        {
            script.tag = "EnemiesWaiting";
            return script;
        }

        // Four waypoints in a line, a step apart.
        static GameObject[] Waypoints(string name, Vector3 first, Vector3 step)
        {
            var points = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                points[i] = Point(name + (i + 1).ToString("00"), null, first + step * i).gameObject;
            }
            return points;
        }

        // A script with an AudioSource that plays only when told, and silent clips.
        static T Voice<T>(string name, float seconds) where T : Component
        {
            var source = Make<AudioSource>(name);
            source.playOnAwake = false;
            source.clip = Art.Silence(name, seconds);
            return Clips(source.gameObject.AddComponent<T>(), seconds);
        }

        static void UniversalSwipeControls()
        {
            // The agent: a body the teleport fade shows and hides, with the model the animations
            // run on; it hands itself to the station's waiting turrets.
            GameObject player = Art.Quad("Player", new Vector3(0f, 1f, 0f));
            player.tag = "Player";
            player.AddComponent<CharacterController>();
            var fade = player.AddComponent<TeleportFadeScript>();
            fade.TransparentSkin = Art.Blank("TransparentSkin");
            fade.NonTransparentSkin = Art.Blank("NonTransparentSkin");
            fade.ShieldActiveSkin = Art.Blank("ShieldActiveSkin");
            var swipe = player.AddComponent<SwipeDetectorScript>();
            swipe.PlayerTransform = player.transform;
            swipe.TeleportFadeScript = fade;
            Art.Quad("PlayerModel", player.transform.position, player.transform).AddComponent<Animation>();
            player.AddComponent<AnimationController>();
            player.AddComponent<CameraRelativeControl>();
            player.AddComponent<PlayerNotifyToTags>().LinkToSelf = player;

            // The camera rig that takes the player's place, with the scene fade in front.
            var pivot = Make<FollowTransform>("PlayerCameraPivot");
            pivot.targetTransform = player.transform;
            Camera cam = MainCamera("Camera", Vector3.zero);
            cam.transform.SetParent(pivot.transform, false);
            cam.transform.localPosition = new Vector3(0f, 10f, -8f);
            cam.transform.localRotation = Quaternion.Euler(50f, 0f, 0f);
            pivot.CameraFadeScript = FadePlane<CameraFadeScript>(cam);
            pivot.CameraFadeScript.name = "CameraFadePrefab";
        }

        static void StationExplodesScene()
        {
            var mcp = Make<StationExplodesMCPScript>("StationExplodesMCP");
            (mcp.CentralControllerScript, mcp.DetonatorWide) = ExplodingStation(mcp.gameObject);
            mcp.iP4TextReadOutScript = Make<TextReadOutScript>("iP4TextDisplay");
            mcp.iP4TextDisplayObject = mcp.iP4TextReadOutScript.gameObject;
        }

        static void StationExplodesPlayerDies()
        {
            var mcp = Make<StationExplodesPlayerDiesMCPScript>("StationExplodesPlayerDiesMCP");
            (mcp.CentralControllerScript, mcp.DetonatorWide) = ExplodingStation(mcp.gameObject);
            mcp.iP4TextReadOutScript = Make<SEPDTextReadOutScript>("iP4TextDisplay");
            mcp.iP4TextDisplayObject = mcp.iP4TextReadOutScript.gameObject;
        }

        // What both endings show: the station that vanishes as its wreck appears, the explosion
        // summoned over it, the wide detonator the controller sets off, and their pool hub.
        static (CentralControllerScript, GameObject) ExplodingStation(GameObject mcp)
        {
            // Named as the pooled missiles and effects look their camera up.
            MainCamera("Camera", new Vector3(0f, 0f, -20f));
            CentralControllerScript cc = CentralController(mcp);
            Art.Quad("Station", Vector3.zero).AddComponent<ExplodingStationScript>();
            Art.Quad("StationWreck", Vector3.zero).AddComponent<MakeVisibleInTimeScript>();
            Art.Quad("ExplosionSummoner", new Vector3(0f, 0f, -1f)).AddComponent<ExplosionSummonerScript>().CentralControllerScript = cc;
            GameObject detonator = Make<Detonator>("DetonatorWide").gameObject;
            detonator.SetActive(false);
            return (cc, detonator);
        }

        static void GameFinishedScene()
        {
            Camera cam = MainCamera("Main Camera", new Vector3(0f, 0f, -10f));
            MusicPlayerScript music = Music();
            // The victory theme plays from the scene's own start.
            AudioSource source = music.GetComponent<AudioSource>();
            source.clip = music.VictoryTheme;
            source.loop = true;
            var mcp = Make<GameFinishedMCPScript>("GameFinishedMCP");
            mcp.VideoMasterFadeScript = FadePlane<VideoMasterFadeScript>(cam);
            mcp.AudioMasterFadeScript = Make<AudioMasterFadeScript>("AudioMasterFade");
            mcp.MusicPlayerScript = music;
            mcp.TapToPlayAgainObject = Make<TapScreenToContinueScript>("TapScreenToContinue").gameObject;
        }
    }
}
