/*
 * Shows the final score on a HUD text slot. It starts hidden and inactive, and DisplayScore fills
 * in the text and makes it visible.
 */
using UnityEngine;

using AgentDestruct;

public class GOScoreDisplayScript : MonoBehaviour {

    [HideInInspector]
    public Font SmallFont, BigFont;
    private HudText hud;

    /// <summary>
    /// Acquires the HUD slot only once. Awake and DisplayScore both call this, so whichever runs
    /// first creates it.
    /// </summary>
    void EnsureHud()
    {
        if (hud == null) hud = AgentDestruct.HudText.Acquire(HudSlot.ScoreResult, this);
    }

    void Awake() {
        EnsureHud();
        hud.Visible = false;
        gameObject.SetActive(false);
    }
    
    public void DisplayScore(float IncomingScore) {
        EnsureHud();
        hud.Text = "Your Score : " + IncomingScore.ToString();
        hud.Visible = true;
    }
}
