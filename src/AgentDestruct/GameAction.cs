namespace AgentDestruct
{
    /// <summary>
    /// The actions a prompt can name. Each name is also the "{Name}" token that
    /// GameInput.ResolvePrompts replaces in texts, so renaming one breaks those texts.
    /// </summary>
    public enum GameAction { Steer, Fire, Move, Pause, SkipIntro, Continue, Submit, Cancel, Navigate }
}
