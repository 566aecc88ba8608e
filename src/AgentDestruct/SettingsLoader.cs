/*
 * Loads a settings asset from the AgentDestruct Resources folder into a cache field owned by the
 * caller, once. When no such asset exists, it creates a fresh instance that carries the type's
 * field defaults.
 */
using UnityEngine;

namespace AgentDestruct
{
    internal static class SettingsLoader
    {
        internal const string ResourcesFolder = "AgentDestruct/";

        internal static T Load<T>(string assetName, ref T cache) where T : ScriptableObject
        {
            if (cache != null)
            {
                return cache;
            }

            T loaded = Resources.Load<T>(ResourcesFolder + assetName);
            if (loaded == null)
            {
                loaded = ScriptableObject.CreateInstance<T>();
                loaded.name = assetName + " (built-in defaults)";
                // The fallback is hidden from the hierarchy and is neither saved nor unloaded as
                // an unused asset.
                loaded.hideFlags = HideFlags.HideAndDontSave;
            }

            cache = loaded;
            return cache;
        }
    }
}
