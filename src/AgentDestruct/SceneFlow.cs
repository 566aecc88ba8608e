using UnityEngine.SceneManagement;

namespace AgentDestruct
{
    /// <summary>
    /// Single point of scene transition and level-identity math:
    /// fade-out + playback reset + save flush + direct load.
    /// </summary>
    public static class SceneFlow
    {
        /// <summary>
        /// Each constant is a position in names and must stay aligned with it.
        /// </summary>
        public const int MainMenu = 0;
        public const int UniversalSwipeControls = 1;
        public const int GameInProgress = 2;
        public const int LevelSelectScreen = 3;
        public const int EndOfGameScene = 4;
        public const int HighScoresScreen = 5;
        public const int StationExplodesPlayerDies = 6;
        public const int StationExplodesScene = 7;
        public const int YouDied = 8;
        public const int GameFinishedScene = 9;

        // The playable levels run from index 10 (level 1) through 29
        // (level 20).
        public const int FirstLevelIndex = 10;
        public const int LastLevelIndex = 29;

        /// <summary>
        /// Order is the index contract; levels alternate, SpaceBattle on even and StationMission on
        /// odd indices.
        /// </summary>
        private static readonly string[] names =
        {
            "MainMenu", "UniversalSwipeControls", "GameInProgress",
            "LevelSelectScreen", "EndOfGameScene", "HighScoresScreen",
            "StationExplodesPlayerDies", "StationExplodesScene", "YouDied",
            "GameFinishedScene", "SpaceBattle01", "StationMission01",
            "SpaceBattle02", "StationMission02", "SpaceBattle03",
            "StationMission03", "SpaceBattle04", "StationMission04",
            "SpaceBattle05", "StationMission05", "SpaceBattle06",
            "StationMission06", "SpaceBattle07", "StationMission07",
            "SpaceBattle08", "StationMission08", "SpaceBattle09",
            "StationMission09", "SpaceBattle10", "StationMission10",
        };

        public static string NameForIndex(int sceneIndex)
        {
            // Out-of-range falls back to the main menu, never a crash.
            if (sceneIndex < 0 || sceneIndex >= names.Length)
            {
                return names[MainMenu];
            }

            return names[sceneIndex];
        }

        /// <summary>-1 for unknown names (never throws).</summary>
        public static int IndexForName(string sceneName)
        {
            if (string.IsNullOrEmpty(sceneName))
            {
                return -1;
            }

            for (var i = 0; i < names.Length; i++)
            {
                // == on strings is ordinal and case-sensitive, so "mainmenu" gives -1.
                if (names[i] == sceneName)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Index-based transition: loads the scene with that index's name.
        /// </summary>
        public static void Load(int sceneIndex)
        {
            // Indices outside names load MainMenu through NameForIndex.
            Load(NameForIndex(sceneIndex));
        }

        public static void Load(string sceneName)
        {
            // Order: fade, unpause so the next scene starts running, stop rumble, reset input,
            // flush saves, then load.
            ScreenTransition.BeginFadeOut(0f);
            UnityEngine.Time.timeScale = 1f;
            Rumble.Stop();                           // vibration halts on scene load
            GameInput.SetMode(InputMode.UI);       // every transition re-gates input to UI
            SaveService.Save();
            SceneManager.LoadScene(sceneName);
        }

        /// <summary>
        /// Loads a scene additively, without a fade-out.
        /// </summary>
        public static void LoadAdditive(string sceneName)
        {
            // The rest of Load's steps are skipped too: timeScale, rumble, input mode and saves
            // are left as they are.
            SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
        }

        public static bool IsLevel(int sceneIndex)
        {
            return sceneIndex >= FirstLevelIndex && sceneIndex <= LastLevelIndex;
        }

        public static bool IsSpaceBattle(int sceneIndex)
        {
            // Parity works because FirstLevelIndex is even: 10 is SpaceBattle01, 11 is
            // StationMission01.
            return IsLevel(sceneIndex) && sceneIndex % 2 == 0;
        }

        public static bool IsStationMission(int sceneIndex)
        {
            return IsLevel(sceneIndex) && sceneIndex % 2 == 1;
        }

        /// <summary>Scene index -> 1..20 level number; 0 outside the level range.</summary>
        public static int LevelNumberForIndex(int sceneIndex)
        {
            if (!IsLevel(sceneIndex))
            {
                return 0;
            }

            // Example: 10 gives 1, 11 gives 2, 29 gives 20.
            return sceneIndex - FirstLevelIndex + 1;
        }

        /// <summary>1..20 level number -> scene index; -1 if out of 1..20.</summary>
        public static int IndexForLevelNumber(int levelNumber)
        {
            // 20 equals LastLevelIndex - FirstLevelIndex + 1 and must change with those constants.
            if (levelNumber < 1 || levelNumber > 20)
            {
                return -1;
            }

            return levelNumber + FirstLevelIndex - 1;
        }
    }
}
