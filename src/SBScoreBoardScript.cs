/*
 * Drives two HUD slots: a score block showing score, lives and one message line, and a centre
 * message for level start, completion and death. Score, Lives and Multiplier are kept here, and
 * other scripts read the score through SendBackScore. Once ShowLevelCompleteText or
 * ShowLevelYouDiedText sets DisplayFrozen, score redraws stop and nothing here clears it. Message
 * flashing uses Invoke timers that call methods by name, so those strings must match the method
 * names.
 */
using UnityEngine;
using AgentDestruct;

public class SBScoreBoardScript : MonoBehaviour
{

    public string DisplayString = "MCP Puts Text Here";
    /// <summary>
    /// Shared by FlashIntroText and FlashDisplay: 1 means show the text next, 2 means blank it
    /// next.
    /// </summary>
    int FlashStatus = 1;
    string TextStorage = "TextStoredHere";
    float DefaultFlashSpeed = 0.2f;

    public int ScoreFromOverMultiplier = 1000;
    public float Multiplier = 1.0f;

    bool DisplayFrozen;
    [HideInInspector]
    public Font SmallFont;
    [HideInInspector]
    public Font BigFont;
    [HideInInspector]
    public Font BiggerFont;
    [HideInInspector]
    public Font GiantFont;
    public bool DisplayTextFlag;
    int Score;
    int Lives;

    HudText scoreText;
    HudText centerText;

    [Tooltip("Size multiplier of the centre message for the 'You Died' text (replaces the old GiantFont switch).")]
    public float YouDiedSizeScale = 1.5f;

    void Awake()
    {
        // Acquired in Awake, before any Start method in the scene runs.
        scoreText = HudText.Acquire(HudSlot.Score, this);
        centerText = HudText.Acquire(HudSlot.CenterMessage, this);
    }

    /// <summary>
    /// Stops any flash first so a running flash can't overwrite the new text.
    /// </summary>
    void ShowCenter(string text, PaletteRole color, float sizeScale)
    {
        centerText.StopFlash();
        centerText.SetColor(color);
        centerText.SetSizeScale(sizeScale);
        centerText.Text = text;
        centerText.Visible = true;
    }

    public void EndIntroMode()
    {
        GUITurnOff();
        // Cancels Invoke-driven intro flashing as well as the HudText flash.
        CancelInvoke("FlashIntroText");
        centerText.StopFlash();
        DisplayString = "";
        UpdateScoreDisplay();
    }

    public void ShowLevelStartText(string IncomingText)
    {
        TextStorage = IncomingText;
        centerText.SetColor(PaletteRole.HudMessage);
        centerText.SetSizeScale(1f);
        centerText.Visible = true;
        centerText.StartFlash(TextStorage, DefaultFlashSpeed, 0f);
    }

    public void ShowLevelCompleteText(string IncomingText)
    {
        DisplayFrozen = true;
        // A single space blanks the score block while the display is frozen.
        scoreText.Text = " ";
        TextStorage = IncomingText;
        ShowCenter(TextStorage, PaletteRole.HudMessage, 1f);
    }

    public void ShowLevelYouDiedText(string IncomingText)
    {
        DisplayFrozen = true;
        scoreText.Text = " ";
        TextStorage = IncomingText;
        ShowCenter(TextStorage, PaletteRole.HudWarning, YouDiedSizeScale);
    }

    public void FlashIntroText()
    {
        // Each call alternates between the stored text and blank.
        switch (FlashStatus)
        {
            case 1:
                centerText.Text = TextStorage;
                FlashStatus = 2;
                break;

            case 2:
                centerText.Text = "";
                FlashStatus = 1;
                break;
        }
    }

    public int SendBackScore()
    {
        return Score;
    }

    public void AddToScore(int Incoming)
    {
        Score += Incoming;
        // The score always changes; only the redraw is skipped while frozen.
        if (!DisplayFrozen)
        {
            UpdateScoreDisplay();
        }
    }

    public void AddToScoreNoRefresh(int Incoming)
    {
        Score += Incoming;
    }

    /// <summary>
    /// Sets both values outright, which is how saved state is restored at launch.
    /// </summary>
    public void SetScoreAndLives(int IncomingScore, int IncomingLives)
    {
        Score = IncomingScore;
        Lives = IncomingLives;
        UpdateScoreDisplay();
    }

    public void NewGame()
    {
        Score = 0;
        Multiplier = 1.0f;
    }

    public void ContinueGame()
    {
    }

    public void GUITurnOn()
    {
        UpdateScoreDisplay();
    }

    // Dissolve the centre message over `seconds`; the displayed text stays as it was.
    public void FadeOutCenterText(float seconds)
    {
        centerText.FadeOut(seconds);
    }

    public void GUITurnOff()
    {
        scoreText.Text = " ";
        centerText.StopFlash();
        centerText.Text = "";
    }

    public void DisplayMessage(string IncomingText)
    {
        DisplayString = IncomingText;
        UpdateScoreDisplay();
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
        // Zero delay shows the text at once, then it toggles every FlashSpeed seconds until
        // DisableFlashing runs after DisplayTime; FlashStatus may be left at 2, so the next flash
        // can begin blank.
        InvokeRepeating("FlashDisplay", 0f, FlashSpeed);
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
        if (!DisplayFrozen)
        {
            // E.g. Score 3500, Lives 1 and an empty message give "Score: 3500\nLives: 1\n".
            scoreText.Text = "Score: " + Score + "\n" + "Lives: " + Lives + "\n" + DisplayString;
            scoreText.Visible = true;
        }
    }

    public void GameOverDisplay()
    {
        scoreText.Text = "";
    }

    public void BeforeGameDisplay()
    {
        // Prompt tokens are resolved through GameInput for the current input mode.
        scoreText.Text = GameInput.ResolvePrompts("Robot Party\n.  PinBall  .\n{Continue} To Start!\n");
        scoreText.Visible = true;
    }

    public void GameOverDisplayOn()
    {
        GameOverDisplay();
    }

    public void GameOverDisplayOff()
    {
        GUITurnOff();
    }

    public void SetMultiplier(int Incoming)
    {
        // Every call that leaves the multiplier above 4 awards ScoreFromOverMultiplier: from 1.0
        // with +1 calls, 2, 3 and 4 give nothing, 5 adds 1000, and each further call adds 1000
        // again.
        Multiplier = Multiplier + Incoming;
        if (Multiplier > 4.0f)
        {
            AddToScore(ScoreFromOverMultiplier);
        }
    }

    public void AddToCount(int Incoming)
    {
        // Adjusts Lives by the signed amount and redraws.
        Lives = Lives + Incoming;
        UpdateScoreDisplay();
    }

    public void TurnOffTextDisplay()
    {
        GUITurnOff();
    }
}
