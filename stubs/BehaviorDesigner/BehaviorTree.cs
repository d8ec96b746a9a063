// Stand-in for the behaviour tree runtime (Behavior Designer): the tree component.
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Runs a tree of tasks on its GameObject: each Update ticks from the running task on as far
    /// as it gets, and starts again from the root on the Update after the root ends. Disabling it
    /// ends the running tasks; enabling it again starts from the root.
    /// </summary>
    public class BehaviorTree : MonoBehaviour
    {
        /// <summary>
        /// The task the tree starts from; set by whoever lays the tree out.
        /// </summary>
        public Task RootTask { get; set; }

        private readonly Dictionary<string, SharedVariable> variables = new Dictionary<string, SharedVariable>();
        private readonly Dictionary<string, List<System.Delegate>> events = new Dictionary<string, List<System.Delegate>>();

        /// <summary>
        /// The variable with this name, or null.
        /// </summary>
        public SharedVariable GetVariable(string name)
        {
            variables.TryGetValue(name, out SharedVariable variable);
            return variable;
        }

        /// <summary>
        /// Names the variable; tasks that should share it hold this same instance.
        /// </summary>
        public void SetVariable(string name, SharedVariable item)
        {
            variables[name] = item;
        }

        /// <summary>
        /// Calls every handler registered for this name and argument type.
        /// </summary>
        public void SendEvent<T>(string name, T arg1)
        {
            if (events.TryGetValue(name, out List<System.Delegate> handlers))
            {
                foreach (System.Delegate handler in handlers.ToArray())
                {
                    (handler as System.Action<T>)?.Invoke(arg1);
                }
            }
        }

        public void RegisterEvent<T>(string name, System.Action<T> handler)
        {
            if (!events.TryGetValue(name, out List<System.Delegate> handlers))
            {
                events[name] = handlers = new List<System.Delegate>();
            }
            handlers.Add(handler);
        }

        public void UnregisterEvent<T>(string name, System.Action<T> handler)
        {
            if (events.TryGetValue(name, out List<System.Delegate> handlers))
            {
                handlers.Remove(handler);
            }
        }

        private void Start()
        {
            RootTask.Init(this);
        }

        private void Update()
        {
            RootTask.Tick();
        }

        private void OnDisable()
        {
            RootTask.Stop();
        }
    }
}
