/*
 * Base class for simulation events. Its probability is a weight in PerformRandomEvent's selection,
 * and Perform acts on the simulator.
 */
using Game.Simulation;
using UnityEngine;

namespace Game.Simulation.Events
{
	public abstract class RandomEvent : MonoBehaviour
	{
		[Tooltip("Probability that event occures.")]
		[Range(0, 100)]
		public float probability;

		public abstract void Perform(Simulator simulator);
	}
}
