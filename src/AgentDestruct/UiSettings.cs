/*
 * Holds the tunable sizes, timings and HUD text layouts as one asset, loaded once through
 * SettingsLoader, with the field defaults used when no asset exists. HUD code looks up each text
 * element's slot through FindSlot, which prefers authored entries over the built-in table. It gets
 * its font through ResolveFont, which falls back from an authored asset to one generated at
 * runtime and shared by every instance. Both statics are cleared at subsystem registration, so
 * each play session loads them again.
 */
using System;
using TMPro;
using UnityEngine;

namespace AgentDestruct
{
    // Settings that shape the presentation system's own UI, gathered in one place so they can be balanced without hunting.
    [CreateAssetMenu(menuName = "Agent Destruct/Ui Settings")]
    public sealed class UiSettings : ScriptableObject
    {
        public Vector2 referenceResolution = new Vector2(1920f, 1080f);
        public float matchWidthOrHeight = 0.5f;
        public float safeMargin = 24f;
        public float buttonHeight = 72f;
        /// <summary>
        /// Also sets the high score panel width (times highScorePanelWidthScale) and the level
        /// select Back button width (half of it).
        /// </summary>
        public float buttonMinWidth = 360f;
        public float panelPadding = 24f;
        public float selectionOutlineThickness = 4f;
        public float selectionOutlinePadding = 4f;
        public float selectionKeylineThickness = 1.5f;
        public float artDetectThreshold = 0.3f;
        public float selectionPulsePeriod = 1.6f;
        public float selectionAlphaMin = 0.5f;
        public float selectionAlphaMax = 0.9f;
        /// <summary>
        /// ScreenTransition uses this as the time for a full 0-to-1 change in brightness, floored
        /// at 0.01 s.
        /// </summary>
        public float selectionFadeOutSeconds = 0.15f;
        public float volumeSliderStep = 0.5f;
        public float rumbleSliderStep = 0.1f;
        public float rebindPanelWidthScale = 3.2f;
        public float rebindConfirmWidthScale = 2.2f;
        public float rebindConfirmHeightScale = 3.2f;
        public float highScorePanelWidthScale = 2.5f;
        public float spyCamStaticGrain = 4f;
        public float spyCamStaticFlickerSeconds = 0.05f;
        /// <summary>
        /// Vertical anchor of the high score panel as a fraction of its parent's height; 0.5
        /// centres it.
        /// </summary>
        public float highScorePanelAnchorY = 0.5f;
        /// <summary>
        /// Fractions of a high score row's width where the rank and name columns end. Keep 0 &lt;
        /// rank end &lt; name end &lt; 1.
        /// </summary>
        public float highScoreRankColumnEnd = 0.22f;
        public float highScoreNameColumnEnd = 0.7f;
        public float nameEntryTitleHeightScale = 3.2f;
        public string titleCopyrightText = "Copyright 2011, Alex Garverex";
        public float titleCopyrightFontScale = 0.3f;
        public Vector2 titleCopyrightOffset = new Vector2(24f, 24f);
        /// <summary>
        /// Starts from the built-in table, so a new asset begins with every default slot; a
        /// serialized asset overwrites it with whatever array it stored.
        /// </summary>
        public Slot[] hudSlots = DefaultSlots();

        [Serializable]
        public class Slot
        {
            public HudSlot id;
            public Vector2 anchor;
            public Vector2 pivot;
            public Vector2 offset;
            public TextAlignmentOptions alignment;
            public float fontSize;
            public PaletteRole color;
            /// <summary>
            /// The default table gives 0.30 to the level title, subtitle and spy cam slots and 0 to
            /// every other slot.
            /// </summary>
            [Range(0f, 1f)] public float outline;
        }

        private const float BigSize = 202.5f / 6f;
        private const float MediumSize = 263.25f / 6f;
        private const float PreviewOutline = 0.30f;

        private static UiSettings cached;
        private static TMP_FontAsset resolvedFont;

        public static UiSettings Instance => SettingsLoader.Load("UiSettings", ref cached);

        /// <summary>
        /// Only the vertical offset is set here; x is always 0.
        /// </summary>
        private static Slot Make(HudSlot id, float ax, float ay, float px, float py, TextAlignmentOptions align, float size, PaletteRole color, float offsetY = 0f, float outline = 0f) => new Slot
        {
            id = id,
            anchor = new Vector2(ax, ay),
            pivot = new Vector2(px, py),
            offset = new Vector2(0f, offsetY),
            alignment = align,
            fontSize = size,
            color = color,
            outline = outline,
        };

        private static Slot[] DefaultSlots() => new[]
        {
            Make(HudSlot.Score, 0.5f, 1f, 0.5f, 1f, TextAlignmentOptions.TopLeft, BigSize, PaletteRole.HudText),
            Make(HudSlot.StationScore, 1f, 1f, 1f, 1f, TextAlignmentOptions.TopRight, BigSize, PaletteRole.HudText),
            Make(HudSlot.CenterMessage, 0.5f, 0.78f, 0.5f, 0.5f, TextAlignmentOptions.Center, BigSize, PaletteRole.HudMessage),
            Make(HudSlot.LevelTitle, 0.5f, 0.625f, 0.5f, 0.5f, TextAlignmentOptions.Center, MediumSize, PaletteRole.HudMessage, outline: PreviewOutline),
            Make(HudSlot.LevelSubtitle, 0.5f, 0.555f, 0.5f, 0.5f, TextAlignmentOptions.Center, BigSize, PaletteRole.HudMessage, outline: PreviewOutline),
            Make(HudSlot.SpyCam, 0.5f, 0.585f, 0.5f, 1f, TextAlignmentOptions.Top, BigSize, PaletteRole.HudWarning, outline: PreviewOutline),
            Make(HudSlot.Alert, 0.13f, 0.86f, 0f, 1f, TextAlignmentOptions.TopLeft, BigSize, PaletteRole.HudWarning),
            Make(HudSlot.Countdown, 0.5f, 1f, 0.5f, 1f, TextAlignmentOptions.Top, MediumSize, PaletteRole.HudWarning),
            Make(HudSlot.Stats, 0.5f, 0.5f, 0.5f, 1f, TextAlignmentOptions.Top, MediumSize, PaletteRole.HudText, offsetY: 240f),
            Make(HudSlot.ScoreResult, 0.5f, 0.2f, 0.5f, 0.5f, TextAlignmentOptions.Center, BigSize, PaletteRole.HudText),
            Make(HudSlot.Prompt, 0.5f, 0.09f, 0.5f, 0.5f, TextAlignmentOptions.Center, BigSize, PaletteRole.HudPrompt),
            Make(HudSlot.Help, 0f, 1f, 0f, 1f, TextAlignmentOptions.TopLeft, BigSize, PaletteRole.MenuText),
            Make(HudSlot.Message, 0.5f, 0.7f, 0.5f, 0.5f, TextAlignmentOptions.Center, BigSize, PaletteRole.MenuText),
        };

        /// <summary>
        /// Returns the first authored slot with a matching id, skipping null entries. Failing that,
        /// it returns the matching built-in default, and for an id missing from both, the first
        /// default, which is the Score slot. Every fallback builds a new default table, so edits to
        /// a returned default are not kept.
        /// </summary>
        internal Slot FindSlot(HudSlot id)
        {
            if (hudSlots != null)
            {
                for (int i = 0; i < hudSlots.Length; i++)
                {
                    if (hudSlots[i] != null && hudSlots[i].id == id)
                    {
                        return hudSlots[i];
                    }
                }
            }

            Slot[] built = DefaultSlots();
            for (int i = 0; i < built.Length; i++)
            {
                if (built[i].id == id)
                {
                    return built[i];
                }
            }

            return built[0];
        }

        internal TMP_FontAsset ResolveFont()
        {
            // An authored optional TextMesh Pro font still wins when a serialized project supplies one.
            if (hudFont != null)
            {
                return hudFont;
            }

            // The generated font is cached in a static field, so every instance shares the first
            // one built, whichever instance's source produced it.
            if (resolvedFont != null)
            {
                return resolvedFont;
            }

            Font source = hudFontSource;
            if (source == null)
            {
                // With no source font assigned, asks the operating system for the first available
                // of the listed family names at size 16.
                source = Font.CreateDynamicFontFromOSFont(new[] { "Menlo", "Helvetica", "Arial" }, 16);
            }

            if (source != null)
            {
                resolvedFont = TMP_FontAsset.CreateFontAsset(source);
            }

            // Null when no source font could be obtained, so callers must handle a missing font.
            return resolvedFont;
        }

        [SerializeField] private TMP_FontAsset hudFont;
        [SerializeField] private Font hudFontSource;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            cached = null;
            resolvedFont = null;
        }
    }
}
