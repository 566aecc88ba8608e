// The start, doing the engine's part: the menu scenes (MainMenu, GameInProgress, LevelSelectScreen,
// HighScoresScreen). The camera sits at z -10 looking down +z; the world objects that the menus'
// buttons sit over are blank quads in front of it.
using UnityEngine;

namespace AgentDestruct.Host
{
    static partial class Scenes
    {
        /// <summary>
        /// The engine runs the builder registered under a scene's name when the game loads that
        /// scene, so each name here must match what the game asks for.
        /// </summary>
        static void RegisterMenus()
        {
            Engine.RegisterScene("MainMenu", MainMenu);
            Engine.RegisterScene("GameInProgress", GameInProgress);
            Engine.RegisterScene("LevelSelectScreen", LevelSelectScreen);
            Engine.RegisterScene("HighScoresScreen", HighScoresScreen);
        }

        /// <summary>
        /// The MusicPlayerScript sits on the same object as the AudioSource made first; every theme
        /// is a silent mono 44.1 kHz clip, so a 60 s theme holds 60 × 44100 = 2,646,000 samples.
        /// </summary>
        static MusicPlayerScript Music()
        {
            var music = Make<AudioSource>("MusicPlayer").gameObject.AddComponent<MusicPlayerScript>();
            music.IntroTheme = Art.Silence("IntroTheme", 60f);
            music.MainTheme = Art.Silence("MainTheme", 60f);
            music.ReactorCountDownTheme = Art.Silence("ReactorCountDownTheme", 20f);
            music.DeathTheme = Art.Silence("DeathTheme", 5f);
            music.VictoryTheme = Art.Silence("VictoryTheme", 30f);
            music.PreGameTheme = Art.Silence("PreGameTheme", 30f);
            return music;
        }

        // A full-screen fade plane just in front of the camera.
        static T FadePlane<T>(Camera cam) where T : Component
        {
            GameObject plane = Art.Quad("FadePlane", Vector3.zero, cam.transform);
            // The quad starts at the camera's own position, then moves forward along the camera's
            // local z to 0.1 past the near clip plane so it is not clipped; with Unity's default
            // near plane of 0.3 that puts it 0.4 in front.
            plane.transform.localPosition = new Vector3(0f, 0f, cam.nearClipPlane + 0.1f);
            return plane.AddComponent<T>();
        }

        static void MainMenu()
        {
            // With no rotation the camera looks down +z, so the logo at z 0 and the colliders at z
            // -0.5 lie 10 and 9.5 units ahead of it.
            Camera cam = MainCamera("Main Camera", new Vector3(0f, 0f, -10f));
            var fade = FadePlane<CameraFadeScript>(cam);
            MusicPlayerScript music = Music();
            var audioFade = music.gameObject.AddComponent<AudioFadeScript>();
            var sound = Make<AudioSource>("MainMenuSoundPlayer").gameObject.AddComponent<MainMenuSoundPlayerScript>();
            // The three button-press slots share one silent clip.
            sound.ButtonPress01 = sound.ButtonPress02 = sound.ButtonPress03 = Art.Silence("ButtonPress", 0.3f);
            var instructions = Make<InstructionsTextScript>("InstructionsText");

            // The title art, with the three touch areas of the old menu on its lower band.
            GameObject logo = Art.Box("MasterLogo", new Vector3(0f, 0f, 0f), new Vector3(18f, 10f, 1f));
            var logoScript = logo.AddComponent<MasterLogoScript>();
            logoScript.LogoSpawnPoint = new GameObject("LogoSpawnPoint");
            // The spawn point sits one unit up and half a unit in front of the logo, on the
            // camera's side, and every echo starts there.
            logoScript.LogoSpawnPoint.transform.position = new Vector3(0f, 1f, -0.5f);
            var echoes = new GameObject[5];
            // Makes five echo quads, Echo01..Echo05, each with its own LogoFadeBackScript.
            for (int i = 0; i < 5; i++)
            {
                echoes[i] = Art.Quad("Echo0" + (i + 1), new Vector3(0f, 1f, -0.5f));
                echoes[i].AddComponent<LogoFadeBackScript>();
            }
            // The same five echoes go to the logo script here and to the menu's MCP below, so both
            // scripts act on the same objects.
            logoScript.Echo01 = echoes[0];
            logoScript.Echo02 = echoes[1];
            logoScript.Echo03 = echoes[2];
            logoScript.Echo04 = echoes[3];
            logoScript.Echo05 = echoes[4];
            // These three solid boxes line the logo's lower band at y -3: a 4-wide box on the
            // left, a 1.5-wide box in the middle and a 4-wide box on the right, all half a unit in
            // front of the logo.
            Art.Box("PlayNowCollider", new Vector3(-5.5f, -3f, -0.5f), new Vector3(4f, 1.5f, 0.5f));
            Art.Box("QuestionMarkCollider", new Vector3(0f, -3f, -0.5f), new Vector3(1.5f, 1.5f, 0.5f));
            Art.Box("ConfigCollider", new Vector3(5.5f, -3f, -0.5f), new Vector3(4f, 1.5f, 0.5f));

            Make<PlayerPrefsCheckerScript>("PlayerPrefsChecker");

            // The MCP is made last so that every object it links to already exists when its fields
            // are set.
            var mcp = Make<MainMenuMCPScript>("MainMenuMCP");
            mcp.CameraFadeScript = fade;
            mcp.AudioFadeScript = audioFade;
            mcp.MainMenuSoundPlayerScript = sound;
            mcp.InstructionsTextScript = instructions;
            mcp.MusicPlayerScript = music;
            mcp.MasterLogo = logo;
            mcp.Echo01 = echoes[0];
            mcp.Echo02 = echoes[1];
            mcp.Echo03 = echoes[2];
            mcp.Echo04 = echoes[3];
            mcp.Echo05 = echoes[4];
        }

        static void GameInProgress()
        {
            // Nothing is wired in this scene: its two scripts get no references.
            MainCamera("Main Camera", new Vector3(0f, 0f, -10f));
            Make<ResumeGameTextScript>("ResumeGameText");
            Make<ButtonMakerScript>("ButtonMaker");
        }

        static void LevelSelectScreen()
        {
            Camera cam = MainCamera("Main Camera", new Vector3(0f, 0f, -10f));
            var blackFade = FadePlane<SBCameraBlackFade>(cam);
            // The level-select MCP shares its object with an AudioSource that holds a one-second
            // silent clip.
            var mcp = Make<AudioSource>("LevelSelectMCP").gameObject.AddComponent<LevelSelectMCPScript>();
            mcp.GetComponent<AudioSource>().clip = Art.Silence("LevelChosen", 1f);
            mcp.SBCameraBlackFade = blackFade;
            mcp.AudioMasterFadeScript = Make<AudioMasterFadeScript>("AudioMasterFade");
            mcp.HideAdsButtonScript = Make<HideAdsButtonScript>("HideAdsButton");
            mcp.RestorePurchasesButtonScript = Make<RestorePurchasesButtonScript>("RestorePurchasesButton");

            // The backdrop the level boxes stand on: five columns, four rows, level 1 top left.
            Art.Box("LevelSelectBGDisplayPlane", new Vector3(0f, 0.5f, 0.5f), new Vector3(16f, 9f, 0.1f));
            var boxes = new GameObject[20];
            var squares = new LockedDisplaySquareScript[20];
            // Box i goes in column i % 5 and row i / 5, at x = -6 + 3·column and y = 3.5 - 2·row;
            // for example i = 7 gives column 2 and row 1, so Box08 sits at (0, 1.5, 0). Its lock
            // square sits 0.3 nearer the camera.
            for (int i = 0; i < 20; i++)
            {
                string number = (i + 1).ToString("00");
                var position = new Vector3(-6f + 3f * (i % 5), 3.5f - 2f * (i / 5), 0f);
                boxes[i] = Art.Box("Box" + number, position, new Vector3(2f, 1.5f, 0.5f));
                squares[i] = Art.Quad("LockedDisplaySquare" + number, position + new Vector3(0f, 0f, -0.3f)).AddComponent<LockedDisplaySquareScript>();
            }
            Art.Box("BackButton", new Vector3(-7f, -4.2f, 0f), new Vector3(3f, 1f, 0.5f));
            // Each public field whose name starts with either prefix must end in a number from 1
            // to 20; any other ending makes the parse or the array index throw.
            foreach (var field in typeof(LevelSelectMCPScript).GetFields())
            {
                // Box01..Box20 and LockedDisplaySquare01..20, as the Inspector had them.
                if (field.Name.StartsWith("Box")) field.SetValue(mcp, boxes[int.Parse(field.Name.Substring(3)) - 1]);
                // The 19 is the length of "LockedDisplaySquare", so the field
                // LockedDisplaySquare13 maps to squares[12].
                if (field.Name.StartsWith("LockedDisplaySquare")) field.SetValue(mcp, squares[int.Parse(field.Name.Substring(19)) - 1]);
            }
        }

        static void HighScoresScreen()
        {
            Camera cam = MainCamera("Main Camera", new Vector3(0f, 0f, -10f));
            var videoFade = FadePlane<VideoMasterFadeScript>(cam);
            // The high-score MCP and the touch detector share this one audio fade.
            var audioFade = Make<AudioMasterFadeScript>("AudioMasterFade");
            MusicPlayerScript music = Music();
            Make<HighScoresMCPScript>("HighScoresMCP").AudioMasterFadeScript = audioFade;

            // Both start active and hide themselves in Awake until the table calls for them.
            GameObject tapToPlayAgain = Make<TapToPlayAgainScript>("TapToPlayAgain").gameObject;
            var scoreDisplay = Make<GOScoreDisplayScript>("GOScoreDisplay");

            var touch = Make<GOScreenTouchDetectorScript>("GOScreenTouchDetector");
            touch.TapToPlayAgainObject = tapToPlayAgain;
            touch.VideoMasterFadeScript = videoFade;
            touch.AudioMasterFadeScript = audioFade;
            touch.MusicPlayerScript = music;

            // The table, the touch detector and the score submission all point at the same
            // tap-to-play-again and score display objects, and the submission reaches the table
            // through its field.
            var table = Make<HighScoreScript>("HighScoreTable");
            table.TapToPlayAgainObject = tapToPlayAgain;
            table.GOScreenTouchDetectorScript = touch;
            table.GOScoreDisplay = scoreDisplay.gameObject;
            table.GOScoreDisplayScript = scoreDisplay;

            Make<ScoreSubmissionScript>("ScoreSubmission").HighScoreScript = table;
        }
    }
}
