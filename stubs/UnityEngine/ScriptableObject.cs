// Stand-in for the Unity engine (ScriptableObject, Resources): written from the game's calls.
// No assets ship with the game here, so Resources.Load finds nothing and the settings fall back to code.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Messages.Call(so, "Awake", null, false);
            Messages.Call(so, "OnEnable", null, false);
            return so;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return null; }
    }
}
