// The start, doing the engine's part: the code that builds each scene's objects when the game loads
// the scene by name. Each builder makes only what that scene's scripts use, wired as their Inspector
// fields and lookups need.
using UnityEngine;

namespace AgentDestruct.Host
{
    static partial class Scenes
    {
        public static void RegisterAll()
        {
            RegisterMenus();
            RegisterSpaceBattles();
            RegisterStations();
        }

        // The level scenes' builders, each in its own file.
        static partial void RegisterSpaceBattles();
        static partial void RegisterStations();

        // A script's component on a new object, as the scene had it.
        static T Make<T>(string name, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        static Camera MainCamera(string name, Vector3 position)
        {
            var cam = Make<Camera>(name);
            cam.tag = "MainCamera";
            cam.transform.position = position;
            cam.gameObject.AddComponent<AudioListener>();
            return cam;
        }
    }
}
