// The start, doing the engine's part: the pieces both level kinds (space battles and stations) share:
// the CentralControllerScript with the prefabs its pools copy, the inactive pause object, silent
// clips for a script's sound slots, and the YouDied scene that reloads the level after a death.
using UnityEngine;

namespace AgentDestruct.Host
{
    static partial class Scenes
    {
        // The pool hub with every prefab the level scripts spawn from: effects (explosions, the
        // player's shots), sounds, the drones' missiles and the station turrets' missiles.
        static CentralControllerScript CentralController(GameObject mcp)
        {
            var cc = Make<CentralControllerScript>("CentralController");
            cc.MCP = mcp;
            using (Engine.Prefabs())
            {
                // A trigger until an identity (the player's shot) makes it solid.
                GameObject effect = Art.Box("MultiEffectPrefab", Vector3.zero, Vector3.one, true);
                effect.AddComponent<MultiEffectScript>();
                cc.MultiEffectPrefab = effect;

                cc.AASoundPlayerPreFab = Voice<AASoundPlayerScript>("AASoundPlayerPreFab", 1f).gameObject;

                // Tagged Enemy: the ship takes a hit from it.
                var enemyMissile = Missile<EnemySBMissleScript, EnemySBMissleDisplayObjectScript>("EnemySBMisslePrefab");
                enemyMissile.tag = "Enemy";
                enemyMissile.EnemySBMissleDisplayObjectScript = enemyMissile.GetComponentInChildren<EnemySBMissleDisplayObjectScript>();
                cc.EnemySBMisslePrefab = enemyMissile.gameObject;

                var indoorMissile = Missile<IndoorMissleScript, InDoorMissleDisplayScript>("IndoorMisslePrefab");
                indoorMissile.InDoorMissleDisplayScript = indoorMissile.GetComponentInChildren<InDoorMissleDisplayScript>();
                cc.IndoorMisslePrefab = indoorMissile.gameObject;
            }
            return cc;
        }

        // A missile: a solid body moved by its script, with its camera-facing sprite as a child.
        static TMissile Missile<TMissile, TDisplay>(string name) where TMissile : Component where TDisplay : Component
        {
            GameObject missile = Art.Box(name, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f));
            missile.AddComponent<Rigidbody>().useGravity = false;
            Art.Quad(name.Replace("Prefab", "Display"), Vector3.zero, missile.transform).AddComponent<TDisplay>();
            return missile.AddComponent<TMissile>();
        }

        // The pause panel's holder: inactive until the level's pause key switches it on.
        static GameObject PauseObject(GameObject mcp, GameObject musicPlayer)
        {
            var pause = new GameObject("PauseControlObject");
            pause.SetActive(false);
            var script = pause.AddComponent<PauseObjectScript>();
            script.MCP = mcp;
            script.MusicPlayer = musicPlayer;
            return pause;
        }

        // Every unset AudioClip slot of a script gets a silent clip of that length.
        static T Clips<T>(T script, float seconds) where T : Component
        {
            foreach (var field in typeof(T).GetFields())
            {
                if (field.FieldType == typeof(AudioClip) && field.GetValue(script) == null) field.SetValue(script, Art.Silence(field.Name, seconds));
            }
            return script;
        }

        // An empty marker (a waypoint, a spawn point) at a local position.
        static Transform Point(string name, Transform parent, Vector3 localPosition)
        {
            var t = new GameObject(name).transform;
            t.SetParent(parent, false);
            t.localPosition = localPosition;
            return t;
        }

        // Shown between a death and the retry: it reloads the last level at once.
        static void YouDied()
        {
            Make<YouDiedMCPScript>("YouDiedMCP").YouDiedTextScript = Make<YouDiedTextScript>("YouDiedText");
        }
    }
}
