/*
 * Puts LevelStartText in the HUD title slot and shows it while this object is active.
 */
using UnityEngine;
using AgentDestruct;

// Level title caption shown on the shared HUD while this object is active.
public class LevelStartTextScript : MonoBehaviour
{
    public string LevelStartText = "";
    [HideInInspector]
    public Font SmallFont;
    [HideInInspector]
    public Font BigFont;
    [HideInInspector]
    public Font BiggerFont;

    private HudText hud;

    private void Awake()
    {
        hud = HudText.Acquire(HudSlot.LevelTitle, this);
        hud.Text = LevelStartText;
        hud.Visible = true;
    }

    private void OnEnable()
    {
        if (hud != null)
        {
            hud.Visible = true;
        }
    }

    /// <summary>
    /// Egypt01MCP hides the title by deactivating this object, and that turns the HUD slot off
    /// here.
    /// </summary>
    private void OnDisable()
    {
        if (hud != null)
        {
            hud.Visible = false;
        }
    }
}
