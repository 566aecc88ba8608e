using UnityEngine;
using UnityEngine.SceneManagement;

namespace AgentDestruct
{
    /// <summary>
    /// Typed wrapper over PlayerPrefs for the game's progress and settings.
    /// Key names and meanings are fixed by the players' existing saved state,
    /// so they must not change.
    /// </summary>
    public static class SaveService
    {
        // The nine fixed keys.
        private const string KeyPlayerScore = "PlayerScore";
        private const string KeyPlayerLives = "PlayerLives";
        private const string KeyLastLevelLoaded = "LastLevelLoaded";
        private const string KeyNextLevelToLoad = "NextLevelToLoad";
        private const string KeyGameIsInProgress = "GameIsInProgress";
        private const string KeyMasterVolume = "MasterVolume";
        private const string KeyRumbleScale = "RumbleScale";
        private const string KeySetUpDone = "SetUpDone";
        private const string KeyLastHighscoreName = "LastHighscoreName";

        // Lock keys Level01Lock..Level30Lock.
        private const int LastLockedLevelNumber = 30;

        public const int HighScoreCount = 10;

        public static int PlayerScore
        {
            get => PlayerPrefs.GetInt(KeyPlayerScore, 0);
            set => PlayerPrefs.SetInt(KeyPlayerScore, value);
        }

        public static int PlayerLives
        {
            get => PlayerPrefs.GetInt(KeyPlayerLives, 0);
            set => PlayerPrefs.SetInt(KeyPlayerLives, value);
        }

        public static int LastLevelLoaded
        {
            get => PlayerPrefs.GetInt(KeyLastLevelLoaded, 0);
            set => PlayerPrefs.SetInt(KeyLastLevelLoaded, value);
        }

        public static int NextLevelToLoad
        {
            get => PlayerPrefs.GetInt(KeyNextLevelToLoad, 0);
            set => PlayerPrefs.SetInt(KeyNextLevelToLoad, value);
        }

        public static bool GameIsInProgress
        {
            // Only an exact 1 counts as in progress.
            get => PlayerPrefs.GetInt(KeyGameIsInProgress, 0) == 1;
            set => PlayerPrefs.SetInt(KeyGameIsInProgress, value ? 1 : 0);
        }

        /// <summary>
        /// Stored by the settings slider as 0..10; the first-run default comes
        /// from PortSettings.
        /// </summary>
        public static float MasterVolume
        {
            // PortSettings is loaded only when no volume has been stored yet.
            get => PlayerPrefs.HasKey(KeyMasterVolume)
                ? PlayerPrefs.GetFloat(KeyMasterVolume)
                : PortSettings.Instance.firstRunMasterVolume;
            set => PlayerPrefs.SetFloat(KeyMasterVolume, value);
        }

        /// <summary>Stored value clamped 0..1.</summary>
        public static float RumbleScale
        {
            // Clamped on both sides, so a stray out-of-range value still reads 0..1; an absent key
            // means full strength.
            get => Mathf.Clamp01(PlayerPrefs.GetFloat(KeyRumbleScale, 1f));
            set => PlayerPrefs.SetFloat(KeyRumbleScale, Mathf.Clamp01(value));
        }

        /// <summary>
        /// Sets the listener volume to MasterVolume / 10, clamped 0..1.
        /// </summary>
        public static void ApplyMasterVolume()
        {
            // Example: slider 5 gives 0.5; 12 would give 1.2 and is clamped to 1.
            AudioListener.volume = Mathf.Clamp01(MasterVolume * 0.1f);
        }

        public static Vector3 SkyBoxRotation
        {
            // Not among the fixed key constants; absent keys give zero rotation.
            get => new Vector3(PlayerPrefs.GetFloat("SkyBoxXRot", 0f),
                PlayerPrefs.GetFloat("SkyBoxYRot", 0f), PlayerPrefs.GetFloat("SkyBoxZRot", 0f));
            set
            {
                PlayerPrefs.SetFloat("SkyBoxXRot", value.x);
                PlayerPrefs.SetFloat("SkyBoxYRot", value.y);
                PlayerPrefs.SetFloat("SkyBoxZRot", value.z);
            }
        }

        private static string LockKey(int levelNumber)
        {
            // 1 gives "Level01Lock", 12 gives "Level12Lock"; 100 would give "Level100Lock".
            return "Level" + levelNumber.ToString("00") + "Lock";
        }

        public static bool IsLevelLocked(int levelNumber)
        {
            // A missing lock key reads as unlocked, which is why first-run setup writes explicit
            // locks.
            return PlayerPrefs.GetInt(LockKey(levelNumber), 0) == 1;
        }

        public static void SetLevelLocked(int levelNumber, bool locked)
        {
            PlayerPrefs.SetInt(LockKey(levelNumber), locked ? 1 : 0);
        }

        /// <summary>
        /// Completing a level unlocks the next one. No-op outside the level
        /// range and after the last level.
        /// </summary>
        public static void UnlockLevelAfterCompleting(int sceneIndex)
        {
            // The last level has no successor to unlock; non-level indices are ignored.
            if (!SceneFlow.IsLevel(sceneIndex) || sceneIndex >= SceneFlow.LastLevelIndex)
            {
                return;
            }

            // Example: index 10 is level 1, so Level02Lock is set to 0.
            SetLevelLocked(SceneFlow.LevelNumberForIndex(sceneIndex) + 1, false);
        }

        /// <summary>
        /// On the first run only (SetUpDone absent) sets the default master
        /// volume and locks every level but the first.
        /// </summary>
        public static void EnsureFirstRunDefaults()
        {
            // Any non-zero SetUpDone counts; UnlockAllLevels sets it too, so the locking below is
            // then skipped.
            if (PlayerPrefs.GetInt(KeySetUpDone, 0) != 0)
            {
                return;
            }

            MasterVolume = PortSettings.Instance.firstRunMasterVolume;
            SetLevelLocked(1, false);
            // Locks run to 30 although SceneFlow numbers levels only 1..20.
            for (var n = 2; n <= LastLockedLevelNumber; n++)
            {
                SetLevelLocked(n, true);
            }

            PlayerPrefs.SetInt(KeySetUpDone, 1);
            // Flushed now so first-run state is on disk even if no later Save happens.
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Unlocks every level and marks setup as done.
        /// </summary>
        public static void UnlockAllLevels()
        {
            for (var n = 1; n <= LastLockedLevelNumber; n++)
            {
                SetLevelLocked(n, false);
            }

            // Not flushed here; it reaches disk on the next Save, which SceneFlow.Load always
            // calls.
            PlayerPrefs.SetInt(KeySetUpDone, 1);
        }

        /// <summary>
        /// Fresh run: PlayerScore=0, PlayerLives=2.
        /// </summary>
        public static void ResetRunState()
        {
            PlayerScore = 0;
            PlayerLives = 2;
        }

        public static string GetHighScoreName(int index)
        {
            // Index 3 uses "HighScore Name 3" and "HighScore Score 3"; absent slots give an empty
            // name and 0.
            return PlayerPrefs.GetString("HighScore Name " + index, "");
        }

        public static float GetHighScoreScore(int index)
        {
            return PlayerPrefs.GetFloat("HighScore Score " + index, 0f);
        }

        public static void SetHighScore(int index, string name, float score)
        {
            PlayerPrefs.SetString("HighScore Name " + index, name ?? "");
            PlayerPrefs.SetFloat("HighScore Score " + index, score);
        }

        public static string LastHighscoreName
        {
            get => PlayerPrefs.GetString(KeyLastHighscoreName, "");
            set => PlayerPrefs.SetString(KeyLastHighscoreName, value ?? "");
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
