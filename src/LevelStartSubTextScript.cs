/*
 * Puts LevelStartSubText in the HUD subtitle slot and ties that slot's visibility to this object's
 * active state.
 */
using UnityEngine;
using AgentDestruct;

// Level subtitle caption shown on the shared HUD while this object is active.
public class LevelStartSubTextScript : MonoBehaviour
{
    public string LevelStartSubText = "";
    [HideInInspector]
    public Font SmallFont;
    [HideInInspector]
    public Font BigFont;
    [HideInInspector]
    public Font BiggerFont;

    private HudText hud;

    private void Awake()
    {
        // The text is copied once, in Awake; changing the field later does not update the HUD.
        hud = HudText.Acquire(HudSlot.LevelSubtitle, this);
        hud.Text = LevelStartSubText;
        hud.Visible = true;
    }

    private void OnEnable()
    {
        if (hud != null)
        {
            hud.Visible = true;
        }
    }

    private void OnDisable()
    {
        if (hud != null)
        {
            hud.Visible = false;
        }
    }
}
