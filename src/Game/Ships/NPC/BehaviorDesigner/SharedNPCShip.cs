/*
 * Lets Behavior Designer tasks share one NPCShip reference; the implicit conversion allows a plain
 * NPCShip to be assigned where this shared variable is expected.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Game.Ships.NPC;

namespace Game.Ships.NPC.BehaviorDesigner
{
    [System.Serializable]
    public class SharedNPCShip : SharedVariable<Game.Ships.NPC.NPCShip>
    {
        public static implicit operator SharedNPCShip(Game.Ships.NPC.NPCShip value) { return new SharedNPCShip { Value = value }; }
    }
}
