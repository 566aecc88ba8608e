/*
 * Shows the mission help text in the Help HUD slot, with its input prompt tokens filled in.
 * ShowInstructions and HideInstructions set a showing flag. While the flag is set, a bindings
 * change or a change of the last used input family re-resolves the text; while it is clear, those
 * events change nothing.
 */
using UnityEngine;
using AgentDestruct;

public class InstructionsTextScript : MonoBehaviour
{
    // The {Steer}/{Fire}/{Move}/{Pause} tokens resolve against the
    // current input bindings; refreshed when bindings or the last used
    // input family change.
    private const string DisplayString =
        "Get to the station and detonate the reactor!\n\n"
        + "When controlling the ship, use {Steer} to steer. "
        + "To fire your ship's weapon, press {Fire}.\n\n"
        + "When in the station, hold {Move} to make your character run "
        + "in that direction. Release to stop.\n\n"
        + "To pause the game, press {Pause}.\n\n"
        + "good luck on your mission";

    [HideInInspector]
    public Font SmallFont;
    [HideInInspector]
    public Font BigFont;
    [HideInInspector]
    public Font BiggerFont;

    private AgentDestruct.HudText hud;
    /// <summary>
    /// Starts false, so nothing shows until ShowInstructions is called.
    /// </summary>
    private bool showing;

    void Awake()
    {
        hud = AgentDestruct.HudText.Acquire(AgentDestruct.HudSlot.Help, this);
    }

    /// <summary>
    /// The static events are joined on enable and left on disable, so a disabled or destroyed
    /// component is never called back.
    /// </summary>
    void OnEnable()
    {
        AgentDestruct.GameInput.LastUsedFamilyChanged += OnFamilyChanged;
        AgentDestruct.InputBindings.Changed += Refresh;
    }

    void OnDisable()
    {
        AgentDestruct.GameInput.LastUsedFamilyChanged -= OnFamilyChanged;
        AgentDestruct.InputBindings.Changed -= Refresh;
    }

    /// <summary>
    /// Discards the family argument, because ResolvePrompts is given only the string.
    /// </summary>
    private void OnFamilyChanged(AgentDestruct.InputFamily family) { Refresh(); }

    private void Refresh()
    {
        if (showing && hud != null)
            hud.Text = AgentDestruct.GameInput.ResolvePrompts(DisplayString);
    }

    public void HideInstructions()
    {
        showing = false;
        if (hud == null) return;
        hud.Text = "";
        hud.Visible = false;
    }

    public void ShowInstructions()
    {
        if (hud == null) hud = AgentDestruct.HudText.Acquire(AgentDestruct.HudSlot.Help, this);
        showing = true;
        hud.Text = AgentDestruct.GameInput.ResolvePrompts(DisplayString);
        hud.Visible = true;
    }
}
