using System.Collections.Generic;
using UnityEngine.InputSystem;

namespace AgentDestruct
{
    /// <summary>
    /// Gamepad rumble on the last-used gamepad; silent on keyboard/mouse.
    /// Designers tune events in the RumbleSettings asset.
    /// </summary>
    public static class Rumble
    {
        private struct Pulse
        {
            internal float low;
            internal float high;
            internal float endTime;
        }

        private static readonly List<Pulse> pulses = new List<Pulse>();
        private static readonly Dictionary<RumbleEvent, float> lastPlayed
            = new Dictionary<RumbleEvent, float>();
        /// <summary>
        /// Starts far in the past so the first Play is not held back by a normal global gap.
        /// </summary>
        private static float lastAnyPlayed = -100f;

        // The pad whose motors are currently driven.
        private static Gamepad motorsOwner;

        public static void Play(RumbleEvent e)
        {
            if (UnityEngine.Time.timeScale <= 0f) return;            // no rumble while paused
            if (GameInput.LastUsedFamily == InputFamily.KeyboardMouse) return;
            var gamepad = GameInput.LastUsedGamepad;
            if (gamepad == null || !gamepad.added) return;

            var s = RumbleSettings.Instance;
            // Example: masterScale 1 and slider 0.5 give 0.5; ShieldHit then drives low 0.25, high
            // 0.15.
            var scale = s.masterScale * SaveService.RumbleScale;    // master x player slider
            if (scale <= 0f) return;

            var ev = s.Find(e);
            if (ev == null || !ev.enabled || ev.duration <= 0f) return;

            var now = UnityEngine.Time.unscaledTime;
            if (lastPlayed.TryGetValue(e, out var last) && now - last < ev.minInterval) return;
            if (now - lastAnyPlayed < s.globalMinInterval) return;  // cross-event limiter
            // Both stamps are set only after both limits pass, so a dropped call does not push
            // either window back.
            lastPlayed[e] = now;
            lastAnyPlayed = now;

            var pulse = new Pulse
            {
                low = UnityEngine.Mathf.Clamp01(ev.low * scale),
                high = UnityEngine.Mathf.Clamp01(ev.high * scale),
                endTime = now + ev.duration,
            };
            pulses.Add(pulse);

            // Ownership moves to the newest pad, and the maximum over all live pulses is sent to
            // it.
            motorsOwner = gamepad;
            Apply(motorsOwner);
        }

        public static void Stop()
        {
            pulses.Clear();
            var pad = motorsOwner;
            motorsOwner = null;
            if (pad != null && pad.added) pad.SetMotorSpeeds(0f, 0f);
            // Also clear any stale motors on pads other than the recorded owner.
            var pads = Gamepad.all;
            for (var i = 0; i < pads.Count; i++)
            {
                if (pads[i] != null && pads[i] != pad) pads[i].SetMotorSpeeds(0f, 0f);
            }
        }

        // Decays expired pulses and cuts vibration on pause. Uses unscaled
        // time so rumble still decays while time is stopped.
        internal static void Tick()
        {
            // Nothing to do without pulses; a pause with none live therefore never reaches Stop
            // here.
            if (pulses.Count == 0) return;

            var now = UnityEngine.Time.unscaledTime;
            var changed = false;
            // Backwards so RemoveAt does not skip the element that slides into the freed slot.
            for (var i = pulses.Count - 1; i >= 0; i--)
            {
                if (pulses[i].endTime <= now)
                {
                    pulses.RemoveAt(i);
                    changed = true;
                }
            }

            // Motors are rewritten only when a pulse expired; with none left, Apply sends 0, 0.
            if (changed || UnityEngine.Time.timeScale <= 0f)
            {
                if (UnityEngine.Time.timeScale <= 0f)
                {
                    Stop();                          // vibration halts on pause
                    return;
                }

                // Re-apply the maximum over the remaining pulses; a
                // disconnected owner drops all pulses.
                var pad = motorsOwner;
                if (pad == null || !pad.added)
                {
                    pulses.Clear();
                    motorsOwner = null;
                    return;
                }
                Apply(pad);
            }
        }

        private static void Apply(Gamepad pad)
        {
            // Max, not sum: live lows of 0.35 and 0.5 drive the low motor at 0.5.
            var low = 0f;
            var high = 0f;
            for (var i = 0; i < pulses.Count; i++)
            {
                if (pulses[i].low > low) low = pulses[i].low;
                if (pulses[i].high > high) high = pulses[i].high;
            }

            pad.SetMotorSpeeds(low, high);
        }

        // Stale static caches must not survive a domain reload with reload
        // disabled.
        [UnityEngine.RuntimeInitializeOnLoadMethod(
            UnityEngine.RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            pulses.Clear();
            lastPlayed.Clear();
            lastAnyPlayed = -100f;
            motorsOwner = null;
        }
    }
}
