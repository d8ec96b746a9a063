// Stand-in for the behaviour tree runtime (Behavior Designer): composite tasks.
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>
    /// A task that runs child tasks.
    /// </summary>
    public abstract class ParentTask : Task
    {
        /// <summary>
        /// The child tasks, in the order they run.
        /// </summary>
        public List<Task> Children { get; set; } = new List<Task>();

        internal override void Init(BehaviorTree tree)
        {
            base.Init(tree);
            Children.ForEach(child => child.Init(tree));
        }

        /// <summary>
        /// Ends the running children first, then this task.
        /// </summary>
        internal override void Stop()
        {
            Children.ForEach(child => child.Stop());
            base.Stop();
        }

        private int currentChild;

        public override void OnStart()
        {
            currentChild = 0;
        }

        /// <summary>
        /// Ticks the children in turn, from the one it stopped at, while they end with the status
        /// that moves on; returns the first other status, or that one when all are done.
        /// </summary>
        protected TaskStatus TickInTurn(TaskStatus moveOn)
        {
            for (; currentChild < Children.Count; currentChild++)
            {
                TaskStatus status = Children[currentChild].Tick();
                if (status != moveOn)
                {
                    return status;
                }
            }
            return moveOn;
        }
    }

    /// <summary>
    /// Runs the children one after another; fails at the first failure, succeeds when all succeed.
    /// </summary>
    public class Sequence : ParentTask
    {
        public override TaskStatus OnUpdate()
        {
            return TickInTurn(TaskStatus.Success);
        }
    }

    /// <summary>
    /// Tries the children one after another; succeeds at the first success, fails when all fail.
    /// </summary>
    public class Selector : ParentTask
    {
        public override TaskStatus OnUpdate()
        {
            return TickInTurn(TaskStatus.Failure);
        }
    }

    /// <summary>
    /// Ticks all the children together; succeeds as soon as one succeeds (ending the others),
    /// fails when all have failed.
    /// </summary>
    public class ParallelSelector : ParentTask
    {
        private readonly HashSet<Task> failed = new HashSet<Task>();

        public override void OnStart()
        {
            failed.Clear();
        }

        public override TaskStatus OnUpdate()
        {
            foreach (Task child in Children)
            {
                if (failed.Contains(child))
                {
                    continue;
                }
                TaskStatus status = child.Tick();
                if (status == TaskStatus.Success)
                {
                    Children.ForEach(other => other.Stop());
                    return TaskStatus.Success;
                }
                if (status == TaskStatus.Failure)
                {
                    failed.Add(child);
                }
            }
            return failed.Count == Children.Count ? TaskStatus.Failure : TaskStatus.Running;
        }
    }
}
