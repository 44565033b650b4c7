// Stand-in for the Unity engine's coroutine machinery: YieldInstruction family, Coroutine, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private double m_Until;
        public float waitTime { get; set; }
        /// <summary>
        /// The deadline is fixed once, when the object is built, so a later change to waitTime has
        /// no effect and Reset does nothing; Unity starts the countdown at the first keepWaiting
        /// check and lets Reset restart it.
        /// </summary>
        public WaitForSecondsRealtime(float time) { waitTime = time; m_Until = World.UnscaledTime + time; }
        public override bool keepWaiting { get { return World.UnscaledTime < m_Until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> m_Completed;
        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }

        internal void Complete()
        {
            if (isDone) return;
            isDone = true;
            progress = 1f;
            Action<AsyncOperation> c = m_Completed;
            m_Completed = null;
            if (c != null) World.Guard(() => c(this));
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Fixed, Routine, Async }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_MethodName;
        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        private readonly List<Coroutine> m_Waiters = new List<Coroutine>();
        internal Wait m_Wait;
        internal bool m_Done;
        private int m_YieldFrame;
        private double m_Until;
        private Coroutine m_WaitFor;
        private AsyncOperation m_Async;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }

        internal void Stop() { m_Done = true; m_Stack.Clear(); }

        // phase 0: after Update; 1: physics; 2: end of frame.
        internal bool Ready(int phase)
        {
            if (m_Done) return false;
            switch (m_Wait)
            {
                case Wait.Frame: return phase == 0 && World.FrameCount > m_YieldFrame;
                case Wait.Seconds: return phase == 0 && World.FrameCount > m_YieldFrame && World.Time >= m_Until;
                case Wait.EndOfFrame: return phase == 2;
                case Wait.Fixed: return phase == 1;
                case Wait.Routine: return phase == 0 && m_WaitFor.m_Done && World.FrameCount > m_YieldFrame;
                default: return phase == 0 && m_Async.isDone && World.FrameCount > m_YieldFrame;
            }
        }

        internal void Advance()
        {
            while (!m_Done)
            {
                if (!Object.IsAlive(m_Owner)) { Stop(); return; }
                if (m_Stack.Count == 0) { Finish(); return; }
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, m_Owner); Finish(); return; }
                if (m_Done) return;
                if (!moved) { m_Stack.Pop(); continue; }
                object y = top.Current;
                m_YieldFrame = World.FrameCount;
                if (y is IEnumerator nested) { m_Stack.Push(nested); continue; }
                if (y is WaitForSeconds ws) { m_Wait = Wait.Seconds; m_Until = World.Time + ws.m_Seconds; }
                else if (y is WaitForEndOfFrame) m_Wait = Wait.EndOfFrame;
                else if (y is WaitForFixedUpdate) m_Wait = Wait.Fixed;
                else if (y is Coroutine c) { m_Wait = Wait.Routine; m_WaitFor = c; if (!c.m_Done) c.m_Waiters.Add(this); }
                else if (y is AsyncOperation op) { m_Wait = Wait.Async; m_Async = op; }
                else m_Wait = Wait.Frame;
                return;
            }
        }

        private void Finish()
        {
            m_Done = true;
            List<Coroutine> waiters = new List<Coroutine>(m_Waiters);
            m_Waiters.Clear();
            foreach (Coroutine w in waiters) if (!w.m_Done && w.m_WaitFor == this) w.Advance();
        }
    }
}
