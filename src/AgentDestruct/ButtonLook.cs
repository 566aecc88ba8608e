namespace AgentDestruct
{
    /// <summary>
    /// How UiKit.NewButton draws a button. Only Solid gets the palette button colours and a
    /// visible label; the other looks are white in every state with the label hidden.
    /// </summary>
    public enum ButtonLook { Solid, Filled, Outline, Bare, World }
}
