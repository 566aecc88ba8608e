namespace AgentDestruct
{
    /// <summary>
    /// Gameplay cues that can rumble, in RumbleSettings.DefaultEvents order. Serialized in
    /// RumbleSettings rows, so new events go at the end.
    /// </summary>
    public enum RumbleEvent
    {
        PlayerFire, ShieldHit, PlayerShipDestroyed, EnemyExplosion, BonusPickup,
        StationHit, PlayerDeath, ReactorAlarmTick, StationExplosion, LevelComplete,
    }
}
