// Stand-in for the Unity engine (Time): simulated time, advanced by the player loop one frame at a time.
namespace UnityEngine
{
    public static class Time
    {
        static float s_TimeScale = 1f;
        static float s_FixedAccumulator;
        static float s_SmoothDelta;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Unlike Unity's wall-clock value, this is the simulated unscaled time, so it stays the
        /// same within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime { get { return s_SmoothDelta; } }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static bool inFixedTimeStep { get; internal set; }

        static float s_DeltaTime;

        // Inside FixedUpdate the engine answers the fixed step.
        public static float deltaTime { get { return inFixedTimeStep ? fixedDeltaTime : s_DeltaTime; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Mathf.Max(0f, value); }
        }

        internal static void Reset()
        {
            s_TimeScale = 1f;
            s_FixedAccumulator = 0f;
            s_SmoothDelta = 0f;
            s_DeltaTime = 0f;
            time = unscaledTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            inFixedTimeStep = false;
        }

        internal static void BeginFrame(float seconds)
        {
            frameCount++;
            // Unlike Unity, which caps deltaTime at Time.maximumDeltaTime, this stub takes a long
            // frame whole, and all its fixed steps run.
            unscaledDeltaTime = seconds;
            unscaledTime += seconds;
            s_DeltaTime = seconds * s_TimeScale;
            time += s_DeltaTime;
            s_SmoothDelta = s_SmoothDelta == 0f ? s_DeltaTime : Mathf.Lerp(s_SmoothDelta, s_DeltaTime, 0.2f);
            s_FixedAccumulator += s_DeltaTime;
        }

        // How many fixed steps this frame's scaled time pays for (none while time is frozen).
        internal static int TakeFixedSteps()
        {
            int steps = 0;
            while (fixedDeltaTime > 0f && s_FixedAccumulator >= fixedDeltaTime - 1e-5f)
            {
                s_FixedAccumulator -= fixedDeltaTime;
                steps++;
            }
            return steps;
        }
    }
}
