using UnityEngine;

namespace AgentDestruct
{
    /// <summary>
    /// Tunables for the input services — thresholds, repeat pacing and
    /// behaviour switches.
    /// </summary>
    [CreateAssetMenu(menuName = "Agent Destruct/Input Settings")]
    public sealed class InputSettings : ScriptableObject
    {
        /// <summary>Radial stick deadzone.</summary>
        public float stickDeadZone = 0.15f;

        /// <summary>
        /// Tilt (0..1) that maps to full ship roll. Below 1 so a full push on real
        /// hardware, which normalises slightly under 1, still reaches full roll.
        /// </summary>
        public float steerMaxTilt = 0.9f;

        /// <summary>
        /// Minimum tilt for analog ship translation, so stick centre noise does
        /// not cause drift.
        /// </summary>
        public float moveDirectionThreshold = 0.5f;

        /// <summary>
        /// Extra margin the dominant translation axis must clear over the other
        /// before the ship translates along it, so a diagonal push commits to one
        /// axis instead of flickering between them. 0 uses plain |y| &gt;= |x|.
        /// </summary>
        public float moveAxisSwitchMargin = 0.15f;

        /// <summary>Slowest training swipe time that still counts.</summary>
        public float stationSlowSwipeTime = 0.9f;

        /// <summary>Fastest training swipe time before it is treated as too fast.</summary>
        public float stationFastSwipeTime = 0.2f;

        /// <summary>Delay before held menu navigation starts repeating.</summary>
        public float navRepeatDelay = 0.4f;

        /// <summary>Seconds between held menu-navigation repeats.</summary>
        public float navRepeatRate = 0.12f;

        /// <summary>
        /// How long an armed rebinding listener waits for any control before it
        /// times out and leaves the binding alone.
        /// </summary>
        public float rebindTimeoutSeconds = 8f;

        /// <summary>Floor on the rebind timeout.</summary>
        public float rebindTimeoutMinSeconds = 0.5f;

        /// <summary>
        /// Mouse pixel travel that counts as real mouse use and switches last-used
        /// detection back to keyboard & mouse; small enough noise never flips it.
        /// </summary>
        public float lastUsedMouseMovePixels = 2f;

        /// <summary>When true, steering is inverted.</summary>
        public bool invertSteer;

        /// <summary>
        /// Holding fire repeats. Off by default — one press, one shot.
        /// </summary>
        public bool holdToRepeatFire;

        /// <summary>
        /// Holds the settings once they are loaded, so later reads of Instance reuse the same
        /// object instead of loading again.
        /// </summary>
        private static InputSettings cached;

        public static InputSettings Instance
        {
            // Loaded through SettingsLoader under the name "InputSettings" and cached in the
            // field. Every caller shares the same object, so changing a value affects all readers.
            get { return SettingsLoader.Load("InputSettings", ref cached); }
        }

        /// <summary>
        /// Clears the cache at subsystem registration, so a play session without domain reload
        /// loads the settings again instead of keeping an object from the previous run.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            cached = null;
        }
    }
}
