/*
 * Sets the engine's rotation cooldown to zero for NPC ships.
 */
namespace Game.Ships.NPC
{
    public class NPCShipEngine : ShipEngine
    {
        protected override float rotationCooldown => 0f;
    }
}
