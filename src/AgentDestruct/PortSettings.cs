using UnityEngine;

namespace AgentDestruct
{
    // Presentation and control constants.
    [CreateAssetMenu(menuName = "Agent Destruct/Port Settings")]
    public sealed class PortSettings : ScriptableObject
    {
        /// <summary>
        /// Null until first read; ResetStatics clears it at each play start so an old asset never
        /// outlives a disabled domain reload.
        /// </summary>
        private static PortSettings cached;

        /// <summary>
        /// The field goes in by ref, so the loader works on the same field ResetStatics clears.
        /// </summary>
        public static PortSettings Instance => SettingsLoader.Load<PortSettings>("PortSettings", ref cached);

        // Called before anything reads cached.
        [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics() { cached = null; }

        // Frame rate the per-call motion amounts were authored at (see LegacyTiming).
        public float legacyFrameRate = 30f;
        // Delay before a link retry, in real seconds.
        public float linkRetryDelaySeconds = 0.1f;
        // First-run master-volume default. Slider unit = 0..10.
        public float firstRunMasterVolume = 5f;
        // Whether the cut scene and intro text can be skipped.
        public bool skipIntroEnabled = true;
        // Design aspect used to place the camera fade planes.
        public float fadePlaneDesignAspect = 1.5f;
        // Whether to present a resume prompt for a level left in progress.
        public bool showResumePrompt;
    }
}
