using System;
using System.Collections.Generic;
using UnityEngine;

namespace AgentDestruct
{
    // ScriptableObject holding the colour of each palette role, loaded once
    // from Assets/Resources/AgentDestruct/Palette.asset.
    [CreateAssetMenu(menuName = "Agent Destruct/Palette")]
    public sealed class Palette : ScriptableObject
    {
        /// <summary>
        /// Also holds the fallback instance, so once the asset is found missing Resources is not
        /// searched again until ResetStatics runs.
        /// </summary>
        private static Palette cached;
        private static bool missingAssetLogged;

        public static Palette Instance
        {
            get
            {
                if (cached != null)
                {
                    return cached;
                }

                var found = Resources.Load<Palette>("AgentDestruct/Palette");
                if (found == null)
                {
                    // A missing asset is reported once, but the caller still
                    // gets a working palette.
                    if (!missingAssetLogged)
                    {
                        missingAssetLogged = true;
                        Debug.LogError("AgentDestruct: Palette asset not found at Resources/AgentDestruct/Palette.asset. Using a single neutral fallback colour for every role.");
                    }
                    // The fallback's entries array is empty, so Get answers FallbackColor for
                    // every role without a per-role error.
                    found = CreateInstance<Palette>();
                    found.name = "Palette (missing asset fallback)";
                    // Keeps the runtime-made instance out of the hierarchy and out of any saved
                    // scene.
                    found.hideFlags = HideFlags.HideAndDontSave;
                }

                cached = found;
                return cached;
            }
        }

        [Serializable]
        private class Entry
        {
            public PaletteRole role;
            public Color color;
        }

        /// <summary>
        /// An asset left with no rows behaves like the fallback: every role gets FallbackColor and
        /// nothing is logged.
        /// </summary>
        [SerializeField] private Entry[] entries = new Entry[0];

        /// <summary>
        /// Per instance, so ResetStatics does not clear it; it lasts as long as this palette
        /// object.
        /// </summary>
        private readonly HashSet<PaletteRole> missingLogged = new HashSet<PaletteRole>();

        // Unknown/missing role -> neutral fallback colour, logged once per role.
        public Color Get(PaletteRole role)
        {
            if (entries != null)
            {
                for (var i = 0; i < entries.Length; i++)
                {
                    // Null rows are skipped; if a role appears twice the first row wins.
                    if (entries[i] != null && entries[i].role == role)
                    {
                        return entries[i].color;
                    }
                }
            }

            // Only worth shouting once a real asset is in place.
            if (entries != null && entries.Length > 0 && missingLogged.Add(role))
            {
                Debug.LogError("AgentDestruct: Palette.asset has no entry for role " + role
                    + "; using the neutral fallback colour.");
            }

            return FallbackColor;
        }

        // Role-less fallback: visible, clearly not a semantic colour (mid grey, not White's white).
        private static readonly Color FallbackColor = new Color(0.5f, 0.5f, 0.5f, 1f);

        // Stale static caches must not survive a domain reload with reload
        // disabled.
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            cached = null;
            missingAssetLogged = false;
        }
    }
}
