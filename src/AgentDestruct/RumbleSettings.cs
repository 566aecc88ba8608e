using System;
using UnityEngine;

namespace AgentDestruct
{
    /// <summary>Per event rumble tuning. One asset holds every gameplay vibration
    /// cue so designers can balance without code; the player's "Rumble" slider
    /// (SaveService.RumbleScale) scales them up and down.</summary>
    [CreateAssetMenu(menuName = "Agent Destruct/Rumble Settings")]
    public sealed class RumbleSettings : ScriptableObject
    {
        private static RumbleSettings cached;

        public static RumbleSettings Instance => SettingsLoader.Load<RumbleSettings>("RumbleSettings", ref cached);

        // Called before anything reads cached.
        [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics() { cached = null; }

        // One row per cue.
        [Serializable]
        public class Entry
        {
            public RumbleEvent id;
            public bool enabled = true;
            public float low;          // 0..1 low-frequency motor (heavy "thud")
            public float high;         // 0..1 high-frequency motor ("buzz")
            public float duration;     // seconds the pulse lasts
            public float minInterval;  // seconds; per-event rate limit so rapid
                                       // repeats do not buzz the pad constantly
        }

        // The scale every event is multiplied by before it reaches the motors.
        // The player's own slider multiplies again.
        public float masterScale = 1f;

        // Minimum gap between ANY two vibrations regardless of event.
        public float globalMinInterval = 0.05f;

        /// <summary>
        /// The initializer only shapes a new asset; an existing asset keeps its serialized rows.
        /// </summary>
        public Entry[] events = DefaultEvents();

        /// <summary>
        /// Builds a new array on each call. Rows are low, high, duration, minInterval;
        /// StationExplosion runs both motors at 1 for 1.5 s and repeats at most every 2 s.
        /// </summary>
        private static Entry[] DefaultEvents()
        {
            return new[]
            {
                Make(RumbleEvent.PlayerFire, 0f, 0.25f, 0.06f, 0.1f),
                Make(RumbleEvent.ShieldHit, 0.5f, 0.3f, 0.2f, 0.3f),
                Make(RumbleEvent.PlayerShipDestroyed, 1f, 0.8f, 0.6f, 1f),
                Make(RumbleEvent.EnemyExplosion, 0.35f, 0.2f, 0.12f, 0.15f),
                Make(RumbleEvent.BonusPickup, 0f, 0.3f, 0.08f, 0.1f),
                Make(RumbleEvent.StationHit, 0.6f, 0.4f, 0.25f, 0.5f),
                Make(RumbleEvent.PlayerDeath, 1f, 0.8f, 0.5f, 1f),
                Make(RumbleEvent.ReactorAlarmTick, 0f, 0.15f, 0.08f, 0.9f),
                Make(RumbleEvent.StationExplosion, 1f, 1f, 1.5f, 2f),
                Make(RumbleEvent.LevelComplete, 0.2f, 0.2f, 0.3f, 1f),
            };
        }

        private static Entry Make(RumbleEvent id, float low, float high,
            float duration, float minInterval)
        {
            return new Entry
            {
                id = id,
                enabled = true,
                low = low,
                high = high,
                duration = duration,
                minInterval = minInterval,
            };
        }

        // Asset entry wins; missing entries fall back to the same defaults used
        // for a fresh settings asset.
        internal Entry Find(RumbleEvent e)
        {
            // First matching row wins and null rows are skipped; a disabled row is still returned,
            // so it silences the event instead of falling back to the default.
            if (events != null)
            {
                for (var i = 0; i < events.Length; i++)
                {
                    if (events[i] != null && events[i].id == e) return events[i];
                }
            }

            // Defaults are rebuilt per call, so changes to a returned default row never persist.
            var defaults = DefaultEvents();
            for (var i = 0; i < defaults.Length; i++)
            {
                if (defaults[i].id == e) return defaults[i];
            }

            // Null for an event in neither table; Rumble then plays nothing.
            return null;
        }
    }
}
