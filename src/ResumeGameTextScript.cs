/*
 * Puts a fixed question about resuming the game in progress into the Message HUD slot as soon as
 * the component wakes. HideInstructions blanks and hides the slot. ShowInstructions acquires the
 * slot if needed and shows the question again.
 */
using UnityEngine;

public class ResumeGameTextScript : MonoBehaviour
{
	[HideInInspector]
    public Font SmallFont;
	[HideInInspector]
    public Font BigFont;
	[HideInInspector]
    public Font BiggerFont;
	
    private string DisplayString = "A Game Already In Progress has been detected\n\n\nWould like to continue the previous game\nor start a new one?";

    private AgentDestruct.HudText hud;

    void Awake()
    {
        hud = AgentDestruct.HudText.Acquire(AgentDestruct.HudSlot.Message, this);
        ShowInstructions();
    }
	
    public void HideInstructions()
    {
        if (hud == null) return;
        hud.Text = "";
        hud.Visible = false;
    }

    public void ShowInstructions()
    {
        // Retries Acquire when the hud is still null.
        if (hud == null) hud = AgentDestruct.HudText.Acquire(AgentDestruct.HudSlot.Message, this);
        hud.Text = DisplayString;
        hud.Visible = true;
    }
	
}
