// The start, doing the engine's part: the space-battle scenes (SpaceBattle01..10, scene indices 10,
// 12, .. 28) and YouDied. One builder, told the level's index, makes a short level: the ship starts
// at the origin and flies along +Z in the y = 0 plane (the plane the drones' missiles keep to), the
// scripted objects stand in its lane one after another, a bonus gem off to the side, the goal at
// the end. The camera flies in from high behind the ship and then follows it.
using UnityEngine;

namespace AgentDestruct.Host
{
    static partial class Scenes
    {
        const float GoalZ = 40f;

        static partial void RegisterSpaceBattles()
        {
            for (int index = SceneFlow.FirstLevelIndex; index <= SceneFlow.LastLevelIndex; index += 2)
            {
                int level = index;
                Engine.RegisterScene(SceneFlow.NameForIndex(level), () => SpaceBattle(level));
            }
            Engine.RegisterScene("YouDied", YouDied);
        }

        static void SpaceBattle(int index)
        {
            // The controller is tagged MCP: the ship's death and the goal find it by that tag.
            var mcpObject = new GameObject("SB01MCP") { tag = "MCP" };
            var mcp = mcpObject.AddComponent<SB01MCPScript>();
            mcp.ThisLevelNumber = index;
            mcp.NextLevelNumberToLoad = index + 1;
            mcp.LevelStartString = "Entering Station Defense " + SceneFlow.NameForIndex(index).Substring("SpaceBattle".Length);
            CentralControllerScript cc = CentralController(mcpObject);
            mcp.CentralControllerScript = cc;

            // Found by name by the drones.
            var sound = Voice<SBSoundPlayerScript>("SBSoundPlayer", 1f);
            mcp.SBSoundPlayerScript = sound;
            var music = Voice<SB01MusicPlayerScript>("SB01MusicPlayer", 30f);
            mcp.SB01MusicPlayerScript = music;
            mcp.SBScoreBoardScript = Make<SBScoreBoardScript>("ScoreBoard");
            mcp.ScoreBoard = mcp.SBScoreBoardScript.gameObject;
            mcp.PauseControlObject = PauseObject(mcpObject, music.gameObject);

            // The ship: moved by its script, so its body is kinematic; the shots leave from its nose.
            var ship = new GameObject("PlayerShip") { tag = "Player" };
            ship.AddComponent<BoxCollider>().size = new Vector3(1f, 0.5f, 1.5f);
            ship.AddComponent<Rigidbody>().isKinematic = true;
            var shipScript = ship.AddComponent<PlayerShipScript>();
            GameObject model = Art.Quad("PlayerShipObject", Vector3.zero, ship.transform);
            var shield = model.AddComponent<PlayerShipObjectScript>();
            shield.ShieldOffMaterial = model.GetComponent<Renderer>().sharedMaterial;
            shield.ShieldOnMaterial = Art.Blank("ShieldOn");
            shipScript.PlayerShipObject = model;
            shipScript.PlayerShipObjectScript = shield;
            shipScript.BulletGenerationPoint = Point("BulletGenerationPoint", ship.transform, new Vector3(0f, 0f, 1.5f)).gameObject;
            shipScript.SBSoundPlayerScript = sound;
            shipScript.CentralControllerScript = cc;
            mcp.PlayerShip = ship.transform;
            mcp.PlayerShipScript = shipScript;

            // The wreck, switched on where the ship was when it dies.
            var wreck = new GameObject("PlayerShipDestroyed");
            wreck.SetActive(false);
            var wreckScript = wreck.AddComponent<PlayerShipDestroyedScript>();
            wreckScript.CentralControllerScript = cc;
            for (int i = 1; i <= 3; i++)
            {
                var point = Point("ExplosionSpawnPoint0" + i, wreck.transform, new Vector3(0.5f * (i - 2), 0f, 0.3f * (2 - i)));
                typeof(PlayerShipDestroyedScript).GetField("ExplosionSpawnPoint0" + i).SetValue(wreckScript, point);
            }
            mcp.PlayerShipDestroyed = wreck;

            // The camera flies in from high behind to its place behind the ship, then follows it;
            // on a death it circles the ship about a pivot on the ship.
            Camera cam = MainCamera("Camera", Vector3.zero);
            cam.transform.rotation = Quaternion.Euler(15f, 0f, 0f);
            var camScript = cam.gameObject.AddComponent<MainCameraSBScript>();
            camScript.MCP = mcpObject;
            camScript.IntroMoveSpeed = 0.25f;
            camScript.ExtWayPoint01 = Point("ExtWayPoint01", null, new Vector3(0f, 25f, -45f)).gameObject;
            camScript.ExtWayPoint02 = Point("ExtWayPoint02", null, new Vector3(0f, 3f, -7f)).gameObject;
            camScript.SBCamRotationPointScript = Make<SBCamRotationPointScript>("SBCamRotationPoint", ship.transform);
            camScript.RotationPointTransform = camScript.SBCamRotationPointScript.transform;
            mcp.MainCameraSBScript = camScript;
            mcp.SBCameraBlackFade = FadePlane<SBCameraBlackFade>(cam);
            mcp.SkyBoxScript = Make<SkyBoxScript>("SkyBox", cam.transform);

            FlightPath();
            Art.Box("PlayerSBGoal", new Vector3(0f, 0f, GoalZ), new Vector3(8f, 4f, 1f), true).AddComponent<PlayerSBGoalScript>();
        }

        // One of each scripted space-battle object, in the ship's lane two seconds of flight apart
        // (the shield a hit raises lasts 1.5 s), the bonus gem off to the right.
        static void FlightPath()
        {
            Placed<AsteroidLargeScript>("AsteroidLarge", 0f, 6f, "Enemy").StartRotationEnabled = true;
            Placed<AsteroidSmallScript>("AsteroidSmall", 0f, 10f, "Enemy");
            Placed<BonusDiamondScript>("BonusDiamond", 2.5f, 12f, "Bonus");

            var star = Placed<StarObjectScript>("StarObject", 0f, 14f, "Enemy");
            star.StarObjectObject = Art.Quad("StarObjectObject", star.transform.position, star.transform);

            Placed<MysteryCubeScript>("MysteryCube", 0f, 18f, "Enemy");

            var pyramid = Placed<PyramidScript>("Pyramid", 0f, 22f, "Enemy");
            string[] pieces = { "PyrTop", "PyrMid", "PyrBot" };
            for (int i = 0; i < 3; i++)
            {
                GameObject piece = Art.Quad(pieces[i], pyramid.transform.position + new Vector3(0f, 0.3f * (1 - i), 0f), pyramid.transform);
                typeof(PyramidScript).GetField(pieces[i]).SetValue(pyramid, piece.transform);
                typeof(PyramidScript).GetField(pieces[i] + "Render").SetValue(pyramid, piece.GetComponent<Renderer>());
            }

            // The mine pushes itself at the ship once it comes near, with a sound.
            var mine = Placed<SpaceMineScript>("SpaceMine", 0f, 26f, "Enemy");
            mine.gameObject.AddComponent<Rigidbody>().useGravity = false;
            var ping = mine.gameObject.AddComponent<AudioSource>();
            ping.playOnAwake = false;
            ping.clip = Art.Silence("MineDetects", 1f);

            // The drone turns to the ship and fires from its nose, which it points back down the lane.
            var drone = Placed<CircDefenseDroneScript>("CircDefenseDronePreFab", 0f, 30f, "Enemy");
            drone.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            var droneBody = drone.gameObject.AddComponent<Rigidbody>();
            droneBody.useGravity = false;
            droneBody.constraints = RigidbodyConstraints.FreezePositionY;
            drone.BulletGenerationPoint = Point("BulletGenerationPoint", drone.transform, new Vector3(0f, 0f, 1.5f)).gameObject;
            drone.ActualModelObject = Art.Quad("ActualModelObject", drone.transform.position, drone.transform);

            // The patrolling mine goes round a square across the lane.
            var patrol = Placed<SpaceMinePatrolScript>("SpaceMinePatrol", 0f, 34f, "Enemy");
            for (int i = 1; i <= 4; i++)
            {
                var corner = new Vector3(i == 1 || i == 4 ? -2f : 2f, 0f, i <= 2 ? 32f : 36f);
                typeof(SpaceMinePatrolScript).GetField("TileTransform0" + i).SetValue(patrol, Point("TileTransform0" + i, null, corner).gameObject);
            }
        }

        // A scripted level object: a blank unit box on the flight path, tagged for the MCP's set-up.
        static T Placed<T>(string name, float x, float z, string tag) where T : Component
        {
            GameObject go = Art.Box(name, new Vector3(x, 0f, z), Vector3.one);
            go.tag = tag;
            return go.AddComponent<T>();
        }
    }
}
