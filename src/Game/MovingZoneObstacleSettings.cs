namespace Game
{
    /// <summary>
    /// Describes the obstacles of one moving area zone for Config.obstacleByZoneSettings. Nothing
    /// reads these settings (obstacles come from the zone schemes), so the class holds no members.
    /// </summary>
    [System.Serializable]
    public class MovingZoneObstacleSettings
    {
    }
}
