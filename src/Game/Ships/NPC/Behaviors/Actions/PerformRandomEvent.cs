/*
 * Fires weighted random simulation events at random intervals. OnAwake sums the events'
 * probabilities and draws the first cooldown. Each update, once the elapsed time since the last
 * event passes the cooldown, it selects an event by weight, performs it on the simulator, then
 * restarts the timer with a new cooldown.
 */
using BehaviorDesigner.Runtime.Tasks;
using Game.Simulation;
using Game.Simulation.BehaviorDesigner;
using Game.Simulation.Events;
using UnityEngine;
using TooltipAttribute = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

namespace Game.Ships.NPC.Behaviors.Actions
{
	[TaskCategory("Simulation")]
	public class PerformRandomEvent : Action
	{
		[Tooltip("The list of possible evetns to make simulation more realistic.")]
		public SharedRandomEventList events;

		[Tooltip("The minimum cooldown between two events.")]
		public global::BehaviorDesigner.Runtime.SharedFloat minEventCooldown = 1f;

		[Tooltip("The maximum cooldown between two events.")]
		public global::BehaviorDesigner.Runtime.SharedFloat maxEventCooldown = 2.5f;

		private Simulator simulator;
		/// <summary>
		/// Summed once in OnAwake, so any change to the list or its weights after that point is not
		/// reflected in selection.
		/// </summary>
		private float totalProbability;
		private float lastEventTime;
		private float eventCooldown;

		#region BehaviorDesignerEvents

		public override void OnAwake()
		{
			base.OnAwake();
			simulator = GetComponent<Simulator>();
			totalProbability = 0f;
			foreach (RandomEvent evt in events.Value)
			{
				totalProbability += evt.probability;
			}
			eventCooldown = GetRandomCooldown();
		}

		public override TaskStatus OnUpdate()
		{
			float currentTime = Time.time;
			// lastEventTime starts at 0, so the first event happens once Time.time exceeds the
			// first drawn cooldown.
			if (currentTime - lastEventTime > eventCooldown)
			{
				RandomEvent evt = SelectEvent();
				if (evt != null)
				{
					evt.Perform(simulator);
				}
				lastEventTime = Time.time;
				eventCooldown = GetRandomCooldown();
			}
			
			return TaskStatus.Success;
		}

		#endregion

		public float GetRandomCooldown()
		{
			// This is the float overload, which can return either bound; with the defaults the
			// value lies in 1 to 2.5 seconds.
			return Random.Range(minEventCooldown.Value, maxEventCooldown.Value);
		}

		public RandomEvent SelectEvent()
		{
			// Example with weights 10, 30 and 60 (total 100) and a point of 35: it is not below
			// 10, so prev becomes 10; it is below 40, so the second event is chosen.
			float randomPoint = Random.Range(0, totalProbability);

			float prev = 0f;
			foreach (RandomEvent evt in events.Value)
			{
				if (randomPoint < evt.probability + prev)
				{
					return evt;
				}

				prev += evt.probability;
			}
			// Reached when the list is empty, all probabilities are zero or the point equals the total.
			return null;
		}
	}
}
