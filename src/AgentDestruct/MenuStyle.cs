using UnityEngine;

namespace AgentDestruct
{
    /// <summary>
    /// Tuning for the dynamic title-screen UI — where it sits, how large it is.
    /// </summary>
    [System.Serializable]
    public class MenuStyle
    {
        public int canvasSortOrder;

        // Text and row size scales.
        public float labelFontScale = 0.45f;
        public float titleFontScale = 0.7f;
        public float bodyFontScale = 0.4f;
        public float rowHeightScale = 0.8f;
        public float spacingScale = 0.5f;
        /// <summary>
        /// Fraction of available height at the vertical center of the list views — 0 is the
        /// bottom edge, 0.5 the center, 1 the top.
        /// </summary>
        public float lowerRowAnchorY = 0.4f;

        /// <summary>
        /// Prevents a queued cancel from dismissing a screen right after it opens or right
        /// after a rebind ends.
        /// </summary>
        public float cancelDebounceSeconds = 0.25f;

        /// <summary>
        /// Unit-grid panel extents against the selector viewport, in viewport fractions.
        /// </summary>
        public Vector2 gridFallbackMin = new Vector2(0.15f, 0.2f);
        /// <summary>
        /// With the defaults, the panel covers 70% of the viewport's width and 65% of its height.
        /// </summary>
        public Vector2 gridFallbackMax = new Vector2(0.85f, 0.85f);
    }
}
