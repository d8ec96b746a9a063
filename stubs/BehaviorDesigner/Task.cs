// Stand-in for the behaviour tree runtime (Behavior Designer): tasks, their status and attributes.
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>
    /// The result of a task's update: Running keeps the tree on this task until the next frame.
    /// </summary>
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running
    }

    /// <summary>
    /// A node of a behaviour tree. The tree calls OnAwake once when it starts, OnStart when the
    /// task is entered, OnUpdate every tick while it runs and OnEnd when it ends or the tree stops.
    /// </summary>
    public abstract class Task
    {
        /// <summary>
        /// The tree this task belongs to; set before OnAwake.
        /// </summary>
        internal BehaviorTree owner;

        /// <summary>
        /// True from OnStart until OnEnd.
        /// </summary>
        internal bool running;

        public virtual void OnAwake() { }

        public virtual void OnStart() { }

        public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }

        public virtual void OnEnd() { }

        /// <summary>
        /// Called by the editor to put the inspector values back to their defaults; the runtime
        /// never calls it.
        /// </summary>
        public virtual void OnReset() { }

        /// <summary>
        /// Looks for the component on the tree's GameObject.
        /// </summary>
        protected T GetComponent<T>() where T : Component
        {
            return owner.GetComponent<T>();
        }

        /// <summary>
        /// Gives the task its tree and calls OnAwake.
        /// </summary>
        internal virtual void Init(BehaviorTree tree)
        {
            owner = tree;
            OnAwake();
        }

        /// <summary>
        /// Ends the task if it is running.
        /// </summary>
        internal virtual void Stop()
        {
            if (running)
            {
                running = false;
                OnEnd();
            }
        }

        /// <summary>
        /// Starts the task if it is not running, updates it, and ends it unless it is still running.
        /// </summary>
        internal TaskStatus Tick()
        {
            if (!running)
            {
                running = true;
                OnStart();
            }
            TaskStatus status = OnUpdate();
            if (status != TaskStatus.Running)
            {
                running = false;
                OnEnd();
            }
            return status;
        }
    }

    /// <summary>
    /// A leaf task that does the work.
    /// </summary>
    public abstract class Action : Task
    {
    }

    /// <summary>
    /// The group a task is listed under in the editor.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class TaskCategoryAttribute : System.Attribute
    {
        public TaskCategoryAttribute(string category)
        {
        }
    }

    /// <summary>
    /// The hint the editor shows for a task field.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class TooltipAttribute : System.Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }
}
