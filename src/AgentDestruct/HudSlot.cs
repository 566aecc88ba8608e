namespace AgentDestruct
{
    /// <summary>
    /// The shared HUD text elements, in UiSettings.DefaultSlots order. Each HUD object is named
    /// "Hud_" + slot, so renaming a slot renames its object.
    /// </summary>
    public enum HudSlot
    {
        Score, StationScore, CenterMessage, LevelTitle, LevelSubtitle, SpyCam, Alert,
        Countdown, Stats, ScoreResult, Prompt, Help, Message,
    }
}
