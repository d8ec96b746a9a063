// Stand-in for the Unity engine: coroutines and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, this stub has no WaitForFixedUpdate, WaitUntil or WaitForSecondsRealtime.
    /// </summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A yield that waits while keepWaiting is true, checked once a frame.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;

        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }

        public override bool keepWaiting => m_Predicate();
    }

    /// <summary>A running routine; nested enumerators run inside it, innermost on top.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Coroutine }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait wait;
        internal int resumeFrame;
        internal double resumeTime;
        internal Coroutine awaited;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }
    }

    internal static class Scheduler
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        static bool endOfFramePhase;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            (owner.coroutines ??= new List<Coroutine>()).Add(c);
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(Coroutine c)
        {
            if (c != null && !c.done)
            {
                c.done = true;
                c.owner.coroutines.Remove(c);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (owner.coroutines != null)
            {
                foreach (Coroutine c in owner.coroutines.ToArray())
                {
                    Stop(c);
                }
            }
        }

        /// <summary>Runs the routine until it yields something to wait for, or ends.</summary>
        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop(c);
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                c.resumeFrame = Time.frameCount + 1;
                switch (top.Current)
                {
                    case IEnumerator nested:
                        c.stack.Push(nested);
                        continue;
                    case Coroutine other when other.done:
                        continue;
                    case Coroutine other:
                        c.wait = Coroutine.Wait.Coroutine;
                        c.awaited = other;
                        return;
                    case WaitForSeconds seconds:
                        c.wait = Coroutine.Wait.Seconds;
                        c.resumeTime = Time.elapsed + seconds.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        c.wait = Coroutine.Wait.EndOfFrame;
                        c.resumeFrame = endOfFramePhase ? Time.frameCount + 1 : Time.frameCount;
                        return;
                    default:
                        c.wait = Coroutine.Wait.Frame;
                        return;
                }
            }
        }

        static void Finish(Coroutine c)
        {
            Stop(c);
            foreach (Coroutine waiting in running.ToArray())
            {
                if (!waiting.done && waiting.wait == Coroutine.Wait.Coroutine && waiting.awaited == c)
                {
                    waiting.awaited = null;
                    Step(waiting);
                }
            }
        }

        /// <summary>Resumes the routines whose wait is over: after Update, or at the end of the frame.</summary>
        internal static void Run(bool endOfFrame)
        {
            endOfFramePhase = endOfFrame;
            for (int i = 0; i < running.Count; i++)
            {
                Coroutine c = running[i];
                if (c.owner.destroyed || !c.owner.m_GameObject.activeInHierarchy)
                {
                    Stop(c);
                }
                if (c.done || Time.frameCount < c.resumeFrame)
                {
                    continue;
                }
                bool ready = c.wait switch
                {
                    Coroutine.Wait.Frame => !endOfFrame,
                    Coroutine.Wait.Seconds => !endOfFrame && Time.elapsed >= c.resumeTime - 1e-5,
                    Coroutine.Wait.EndOfFrame => endOfFrame,
                    _ => false
                };
                if (ready)
                {
                    Step(c);
                }
            }
            endOfFramePhase = false;
            running.RemoveAll(c => c.done);
        }

        internal static void Clear()
        {
            foreach (Coroutine c in running.ToArray())
            {
                Stop(c);
            }
            running.Clear();
        }
    }
}
