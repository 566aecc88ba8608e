namespace AgentDestruct
{
    /// <summary>
    /// What a colour is for, looked up through Palette.Get. Serialized in Palette, UiSettings and
    /// PaletteTint, so new roles go at the end.
    /// </summary>
    public enum PaletteRole
    {
        Black, White,
        ButtonNormal, ButtonPressed, ButtonDisabled,
        MenuPanel, MenuText, MenuTextDisabled,
        HudText, HudMessage, HudPrompt, HudWarning, HudShadow, HudHighlight,
        PauseDim, LockedOverlay,
        SliderTrack, SliderFill, SliderHandle,
        SelectionOutline, SelectionOutlineKeyline,
        TableHeader, TableRow, TableRowHighlight,
        SpyCamNoiseTint, PickupBurst,
        ExplosionBase, ExplosionFadeWhite, ExplosionFadeRed, ExplosionFadeBlue, ExplosionShadow,
        ExplosionShockwaveTint, ExplosionSmokeBase, ExplosionSmokeDark,
        ExplosionGlow1, ExplosionGlow2, ExplosionGlow3, ExplosionGlow4, ExplosionGlow5,
    }
}
