/*
 * Lets Behavior Designer tasks share an array of RandomEvent. The implicit conversion allows a
 * plain array to be assigned where the shared variable is expected.
 */
using BehaviorDesigner.Runtime;
using Game.Simulation.Events;

namespace Game.Simulation.BehaviorDesigner
{
	[System.Serializable]
	public class SharedRandomEventList : SharedVariable<RandomEvent[]>
	{
		public static implicit operator SharedRandomEventList(RandomEvent[] value)
		{
			return new SharedRandomEventList { Value = value };
		}
	}
}
