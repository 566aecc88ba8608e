/*
 * Drives a blinking continue prompt in the Prompt HUD slot. The prompt starts blank and begins
 * blinking four seconds after Awake, swapping every half second between the resolved continue text
 * and blank. DisplayLoadingText stops the blinking and leaves the slot blank.
 */
using UnityEngine;

public class TapScreenToContinueScript : MonoBehaviour
{
    [HideInInspector]
    public Font SmallFont;
    [HideInInspector]
    public Font BigFont;

    private AgentDestruct.HudText hud;

    void Awake()
    {
        hud = AgentDestruct.HudText.Acquire(AgentDestruct.HudSlot.Prompt, this);
        hud.SetColor(AgentDestruct.PaletteRole.HudPrompt);
        hud.Text = "";

        Invoke("ShowDisplay", 4f);
    }

    public void ShowDisplay()
    {
        InvokeRepeating("FlashDisplay", 0.0f, 0.5f);
    }

    /// <summary>
    /// Starting at 2 makes the first tick blank, so the text first appears half a second in.
    /// </summary>
    private int FlashStatus = 2;
    public void FlashDisplay()
    {
        switch (FlashStatus)
        {
            case 1:
                hud.Text = AgentDestruct.GameInput.ResolvePrompts("Press {Continue} To Continue");
                hud.Visible = true;
                FlashStatus = 2;
                break;

            case 2:
                hud.Text = "";
                FlashStatus = 1;
                break;
        }
    }

    public void DisplayLoadingText()
    {
        CancelInvoke("FlashDisplay");
        hud.Text = "";
    }
}
