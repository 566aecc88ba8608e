using UnityEngine;

namespace AgentDestruct
{
    /// <summary>
    /// The fixed frame-step clock the legacy motion deltas were authored
    /// against. Those deltas are amounts per call; this rescales them to the
    /// same amount per time, so motion is the same at any frame rate and when
    /// a frame hitches.
    /// </summary>
    public static class LegacyTiming
    {
        /// <summary>
        /// Seconds per legacy step, from <c>legacyFrameRate</c> in the port
        /// settings. A rate that is not positive falls back to 30 steps/second.
        /// </summary>
        public static float LegacyFrameTime
        {
            get
            {
                float rate = PortSettings.Instance.legacyFrameRate;
                // A rate of 60 gives about 0.0167 s per step. Zero or negative gives 1/30, about
                // 0.0333 s.
                return 1f / (rate > 0f ? rate : 30f);
            }
        }

        /// <summary>
        /// Number of calls of <paramref name="intervalSeconds"/> this frame covers:
        /// <c>Time.deltaTime / intervalSeconds</c>, or 0 for a non-positive interval.
        /// </summary>
        public static float Calls(float intervalSeconds)
        {
            // A 60 fps frame (about 0.0167 s) with a 1/30 s interval covers 0.5 calls.
            return intervalSeconds > 0f ? Time.deltaTime / intervalSeconds : 0f;
        }

        /// <summary>
        /// Ratio of the legacy frame time to <paramref name="intervalSeconds"/>, or
        /// 0 for a non-positive interval.
        /// </summary>
        public static float RotateScale(float intervalSeconds)
        {
            return intervalSeconds > 0f ? LegacyFrameTime / intervalSeconds : 0f;
        }

        /// <summary>
        /// Per-call smoothing factor scaled to per-time, compounding it once per
        /// <paramref name="intervalSeconds"/>:
        /// 1 - (1 - f)^(dt/interval).
        /// </summary>
        public static float Smooth(float factorPerCall, float intervalSeconds)
        {
            // Factor 0.2 over 0.5 calls gives 1 - 0.8^0.5, about 0.106. Two such frames compound
            // to 0.2, the same as one legacy call. A non-positive interval gives 0.
            return 1f - Mathf.Pow(1f - factorPerCall, Calls(intervalSeconds));
        }
    }
}
