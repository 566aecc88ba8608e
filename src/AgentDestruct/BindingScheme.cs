namespace AgentDestruct
{
    /// <summary>
    /// The device column of a rebindable row. The names also appear in row ids and in the
    /// RebindPanel cell names ("Cell_" + scheme).
    /// </summary>
    public enum BindingScheme { Gamepad, KeyboardMouse }
}
