/// <summary>
/// Who rides the ship: the player's saved skins or the bots' set rules choose the equipment.
/// </summary>
public enum BaseRiderType {
    PLAYER,
    ENEMY_PLAYER_RIDER
}
