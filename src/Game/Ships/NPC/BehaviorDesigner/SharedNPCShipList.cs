/*
 * Lets Behavior Designer tasks share an array of NPCShip references; the implicit conversion wraps
 * a plain array in a new shared variable.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Game.Ships.NPC;

namespace Game.Ships.NPC.BehaviorDesigner
{
    [System.Serializable]
    public class SharedNPCShipList : SharedVariable<Game.Ships.NPC.NPCShip[]>
    {
        public static implicit operator SharedNPCShipList(Game.Ships.NPC.NPCShip[] value) { return new SharedNPCShipList { Value = value }; }
    }
}
