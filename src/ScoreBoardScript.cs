/*
 * Drives the station HUD text and the centered death warning from the static Score and Lives plus
 * a short message line. Awake takes the StationScore and CenterMessage slots, and most score and
 * message methods end in UpdateScoreDisplay, which rebuilds the whole score text. Timed behaviour
 * uses Invoke and InvokeRepeating with method names: DisplayMessage clears itself after two
 * seconds, and DisplayMessageFlashing toggles the message through FlashDisplay until
 * DisableFlashing cancels it. Every HUD write is null-guarded, so a slot that was not acquired
 * turns these calls into no-ops.
 */
using AgentDestruct;
using UnityEngine;

// Scoreboard owns the station-score HUD ("Score:/Lives" + status line) and the
// level-died warning.
public class ScoreBoardScript : MonoBehaviour
{
    [HideInInspector]
    public Font SmallFont;
    [HideInInspector]
    public Font BigFont;
    [HideInInspector]
    public Font BiggerFont;
    [HideInInspector]
    public Font GiantFont;
    public bool DisplayTextFlag;
    /// <summary>
    /// Static, so every instance shares one Score and one Lives, and the values outlive scene
    /// reloads until they are overwritten, for example by SetScoreAndLives.
    /// </summary>
    public static int Score;
    public static int Lives;
    /// <summary>
    /// Source text for the visible phase of FlashDisplay; ShowLevelYouDiedText also stores its
    /// warning here.
    /// </summary>
    string TextStorage = "TextStoredHere";
    public string DisplayString = "MCP Puts Text Here";
    /// <summary>
    /// 1 means the next FlashDisplay call shows the text and 2 means it blanks it; the value is
    /// kept between flashes, so a new flash can open on the blank phase.
    /// </summary>
    private int FlashStatus = 1;
    public int ScoreFromOverMultiplier = 1000;
    public float Multiplier = 1f;
    [SerializeField]
    private float youDiedSizeScale = 1.5f;
    private HudText scoreText;
    private HudText centerText;

    // Big warning drop when you die — bound to the CenterMessage slot, sized up.
    public void ShowLevelYouDiedText(string IncomingText)
    {
        TextStorage = IncomingText;
        if (centerText != null)
        {
            centerText.SetColor(PaletteRole.HudWarning);
            centerText.SetSizeScale(youDiedSizeScale);
            centerText.Text = TextStorage;
        }
        // Clear the station HUD words while the centered warning is up.
        if (scoreText != null)
        {
            scoreText.Text = "";
        }
    }

    void Awake()
    {
        name = "ScoreBoard";
        scoreText = HudText.Acquire(HudSlot.StationScore, this);
        centerText = HudText.Acquire(HudSlot.CenterMessage, this);
        // Leaves the score slot holding a single space and the message empty, so no score shows
        // until something such as GUITurnOn refreshes it.
        GUITurnOff();
        DisplayString = "";
    }

    public void AddToScore(int Incoming)
    {
        Score += Incoming;
        UpdateScoreDisplay();
    }

    public void AddToScoreNoRefresh(int Incoming)
    {
        // The HUD stays stale until something calls UpdateScoreDisplay.
        Score += Incoming;
    }

    public void SetScoreAndLives(int IncomingScore, int IncomingLives)
    {
        Score = IncomingScore;
        Lives = IncomingLives;
        UpdateScoreDisplay();
    }

    public void NewGame()
    {
        // Lives is left as it is; only Score and Multiplier reset.
        Score = 0;
        Multiplier = 1;
    }

    public void ContinueGame()
    {
        if (scoreText != null)
        {
            // Only makes the slot visible; it shows whatever text was last written.
            scoreText.Visible = true;
        }
    }

    public void GUITurnOn()
    {
        UpdateScoreDisplay();
    }

    public void GUITurnOff()
    {
        if (scoreText != null)
        {
            scoreText.Text = " ";
        }
    }

    public void DisplayMessage(string IncomingText)
    {
        DisplayString = IncomingText;
        UpdateScoreDisplay();
        // The method is named by a string, so renaming RevertToScoreDisplayDefault breaks this
        // without an error; a revert still pending from an earlier call can also clear a newer
        // message early.
        Invoke("RevertToScoreDisplayDefault", 2.0f);
    }

    public void DisplayMessageUntilStopped(string IncomingText)
    {
        DisplayString = IncomingText;
        UpdateScoreDisplay();
    }

    public void EraseMessage()
    {
        DisplayString = "";
        UpdateScoreDisplay();
    }

    public void DisplayMessageFlashing(string IncomingText, float FlashSpeed, float DisplayTime)
    {
        TextStorage = IncomingText;
        UpdateScoreDisplay();
        // With zero delay the first toggle runs at once; for example, FlashSpeed 0.5 and
        // DisplayTime 3 give about six toggles before DisableFlashing stops them.
        InvokeRepeating("FlashDisplay", 0, FlashSpeed);
        Invoke("DisableFlashing", DisplayTime);
    }

    public void FlashDisplay()
    {
        switch (FlashStatus)
        {
            case 1:
                DisplayString = TextStorage;
                UpdateScoreDisplay();
                FlashStatus = 2;
                break;
            case 2:
                DisplayString = "";
                UpdateScoreDisplay();
                FlashStatus = 1;
                break;
        }
    }

    public void DisableFlashing()
    {
        CancelInvoke("FlashDisplay");
        DisplayString = "";
        UpdateScoreDisplay();
    }

    public void RevertToScoreDisplayDefault()
    {
        DisplayString = "";
        UpdateScoreDisplay();
    }

    public void UpdateScoreDisplay()
    {
        if (scoreText != null)
        {
            // Example: Score 1500, Lives 3 and an empty message give the lines Score:, 1500, Lives
            // and 3, followed by a blank line.
            scoreText.Text = "Score:\n" + Score.ToString() + "\nLives\n" +
                             Lives.ToString() + "\n" + DisplayString;
        }
    }

    public void GameOverDisplay()
    {
        if (scoreText != null)
        {
            scoreText.Text = "";
        }
    }

    public void BeforeGameDisplay()
    {
        if (scoreText != null)
        {
            scoreText.Text = "Robot Party\n.  PinBall  .\nTap Screen To Start!\n";
        }
    }

    public void GameOverDisplayOn()
    {
        GameOverDisplay();
    }

    public void GameOverDisplayOff()
    {
        GUITurnOff();
    }

    public int SendBackScore()
    {
        return Score;
    }

    public void SetMultiplier(int Incoming)
    {
        // Adds rather than sets; from the default 1, four calls with 1 reach 5, and from then on
        // each call also awards ScoreFromOverMultiplier, 1000 by default.
        Multiplier += Incoming;
        if (Multiplier > 4)
        {
            AddToScore(ScoreFromOverMultiplier);
        }
    }

    public void AddToCount(int Incoming)
    {
        // Changes Lives by the signed amount, so a negative value takes lives away.
        Lives += Incoming;
        UpdateScoreDisplay();
    }

    public void TurnOffTextDisplay()
    {
        GUITurnOff();
    }
}
