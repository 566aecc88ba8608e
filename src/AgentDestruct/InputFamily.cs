namespace AgentDestruct
{
    /// <summary>
    /// The kind of device last used, which picks prompt labels and glyphs. Serialized in GlyphSet
    /// rows, so new families go at the end.
    /// </summary>
    public enum InputFamily { KeyboardMouse, Xbox, PlayStation, Switch, GenericGamepad }
}
