/*
 * Keeps a global screen brightness multiplier for scene changes. BeginFadeOut drives it toward 0,
 * a single-mode scene load snaps it to 0 and starts a fade-in, and it climbs back to 1 once idle.
 * Scene scripts can hold the fade-in open by registering and completing it, or drive the level
 * directly by reporting progress. State advances lazily, whenever Multiplier is read or Tick runs,
 * and uses unscaled time so a paused timescale does not stall it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AgentDestruct
{

    public static class ScreenTransition
    {
        private enum Phase
        {
            Idle,
            Out,
            In,
        }

        private static Phase phase = Phase.Idle;
        private static float level = 1f;

        /// <summary>
        /// A negative value means Advance has not run yet, so the first step uses a zero delta.
        /// </summary>
        private static float lastTime = -1f;


        private static int loadFrame;

        private static int fadeInsRunning;

        private static bool fadeInReported;
        private static float fadeInProgress;

        private static bool subscribed;


        /// <summary>
        /// Unscaled time after which a fade-out is abandoned and the phase returns to Idle, so a
        /// load that never arrives lets the level climb back to 1.
        /// </summary>
        private static float outExpires;

        private const float OutGraceSeconds = 1f;

        public static bool InProgress => phase != Phase.Idle;

        public static float Multiplier
        {
            get
            {
                Advance();
                return level;
            }
        }

        public static void BeginFadeOut(float expectedSeconds = 0f)
        {
            Subscribe();
            Advance();
            phase = Phase.Out;
            outExpires = Time.unscaledTime + Mathf.Max(0f, expectedSeconds) + OutGraceSeconds;
        }

        public static void RegisterSceneFadeIn() => fadeInsRunning++;

        public static void CompleteSceneFadeIn()
        {
            if (fadeInsRunning > 0)
            {
                fadeInsRunning--;
            }
        }

        public static void ReportSceneFadeIn(float progress01)
        {
            fadeInReported = true;
            fadeInProgress = Mathf.Clamp01(progress01);
        }

        internal static void Tick()
        {
            Subscribe();
            Advance();
        }

        private static void Advance()
        {
            float now = Time.unscaledTime;
            // The delta is capped at 0.25 s, so a long hitch moves the level by at most a quarter
            // second's worth.
            float dt = lastTime < 0f ? 0f : Mathf.Clamp(now - lastTime, 0f, 0.25f);
            lastTime = now;

            if (phase == Phase.Out && now > outExpires)
            {
                phase = Phase.Idle;
            }

            // The fade-in ends on any frame after the load frame once no registered fade-ins
            // remain. A registration only counts if it happens after OnSceneLoaded resets the
            // count and before this check runs.
            if (phase == Phase.In && Time.frameCount > loadFrame && fadeInsRunning <= 0)
            {
                phase = Phase.Idle;
            }

            if (phase == Phase.In && fadeInReported)
            {
                level = fadeInProgress;
                return;
            }

            float target = phase == Phase.Idle ? 1f : 0f;
            float seconds = Mathf.Max(0.01f, UiSettings.Instance.selectionFadeOutSeconds);
            // The level moves linearly at 1/seconds per second: with 0.15 s and a 0.016 s frame it
            // moves about 0.107 per step.
            level = Mathf.MoveTowards(level, target, dt / seconds);
        }

        private static void Subscribe()
        {
            if (subscribed)
            {
                return;
            }

            subscribed = true;
            // ResetStatics clears the flag but not a handler left from an earlier session.
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (mode != LoadSceneMode.Single)
            {
                return;
            }

            phase = Phase.In;

            loadFrame = Time.frameCount;

            // A new single-mode load discards fade-in counts and progress from before it; additive
            // loads are ignored above and change nothing.
            fadeInsRunning = 0;

            fadeInReported = false;

            fadeInProgress = 0f;
            level = 0f;
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            phase = Phase.Idle;
            level = 1f;
            lastTime = -1f;
            fadeInsRunning = 0;
            fadeInReported = false;
            fadeInProgress = 0f;
            subscribed = false;
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Bootstrap()
        {
            // The first scene starts dark and in the fade-in phase, as if it had just been loaded.
            Subscribe();
            phase = Phase.In;

            loadFrame = Time.frameCount;

            level = 0f;
        }

    }

}
