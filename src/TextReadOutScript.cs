/*
 * Once GoActive is called with a score and lives count, shows a fixed "Objective Completed" tally
 * of them on the stats HUD slot.
 */
using UnityEngine;


public class TextReadOutScript : MonoBehaviour
{
	
	private int PlayerScore;
	private int LivesRemaining;
    private AgentDestruct.HudText hud;
	
	public void GoActive (int Score, int Lives)
	{
        PlayerScore = Score;
        LivesRemaining = Lives;

        hud = AgentDestruct.HudText.Acquire(
                  AgentDestruct.HudSlot.Stats, this);
        hud.SetColor(AgentDestruct.PaletteRole.HudText);
        hud.Visible = true;

        // The {Continue} token is written as-is here and is not passed through
        // GameInput.ResolvePrompts.
        hud.Text = "Objective Completed" +
                 "\n" +
                 "\n" +
                 "Score: " + PlayerScore.ToString() +
                 "\n" +
                 "\n" +
                 "Lives Remaining: " + LivesRemaining.ToString() +
                 "\n" +
                 "\n" +
                 "\n" +
                 "\n" +
                 "Press {Continue} To Begin Next Mission";

	}
}
