/*
 * Shows the player's score and remaining lives on the stats HUD slot. Every 0.6 seconds it
 * switches between the tally with a continue prompt and the tally alone, so the prompt seems to
 * blink. GoActive must run first, because it acquires the HUD text that the display methods write
 * to.
 */
using UnityEngine;


public class SEPDTextReadOutScript : MonoBehaviour
{
	private int FlashingFlag=1;
	
	private float TimeBetweenFlashes = 0.6f;
	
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

		InvokeRepeating("FlashText",0.00001f,TimeBetweenFlashes);
	}
	
	public void FlashText ()
	{
	 // FlashingFlag only ever holds 1 or 2 and toggles on each call, so the default case never
	 // runs. It starts at 1, so the first frame includes the prompt.
	 switch(FlashingFlag){
		 default:
		 break;
		 case 1:
		  TextDisplayWithStartText();
		  FlashingFlag = 2;
		 break;
		 case 2:
		  TextDisplayWithOutStartText();
		  FlashingFlag = 1;
		 break;
	 }
	}

	/// <summary>
	/// The station-destroyed tally (Score / Lives Remaining), identical
	/// on both flash halves.
	/// </summary>
	private string StatsBlock()
	{
		return "Station Destroyed...\n" +
		   "You Did Not Escape\n" +
		   "\n" +
		   "Score: " + PlayerScore.ToString() +
		   "\n" +
		   "\n" +
		   "Lives Remaining: " + LivesRemaining.ToString();
	}

	public void TextDisplayWithStartText ()
	{
		hud.Text = StatsBlock() + "\n" + "\n" + "\n" +
		     AgentDestruct.GameInput.ResolvePrompts("Press {Continue} To Continue");
	}
	public void TextDisplayWithOutStartText ()
	{
		hud.Text = StatsBlock();
	}
     
}
