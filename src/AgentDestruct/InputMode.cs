namespace AgentDestruct
{
    /// <summary>
    /// Which action map GameInput has enabled. None enables no gameplay map; as the requirement
    /// of GameInput.Ready it means "any mode".
    /// </summary>
    public enum InputMode { None, UI, SpaceBattle, Station }
}
