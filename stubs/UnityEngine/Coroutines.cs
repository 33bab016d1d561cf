// Stand-in for the Unity engine's coroutines and yield instructions (UnityEngine); plain, written from what
// src/ calls. A coroutine runs to its first yield at once, then steps once per frame after Update.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float InSeconds) { m_Seconds = InSeconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> m_Completed;

        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        // Added after completion, a handler runs at once, as in Unity.
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) value(this);
                else m_Completed += value;
            }
            remove { m_Completed -= value; }
        }

        internal void Complete()
        {
            if (isDone) return;
            isDone = true;
            progress = 1f;
            Action<AsyncOperation> handlers = m_Completed;
            m_Completed = null;
            if (handlers == null) return;
            try
            {
                handlers(this);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_WaitFrame;
        internal float m_WaitUntil;
        internal bool m_Done;
    }

    internal static class CoroutineRunner
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour InOwner, IEnumerator InRoutine)
        {
            Coroutine c = new Coroutine { m_Owner = InOwner, m_Root = InRoutine };
            c.m_Stack.Push(InRoutine);
            running.Add(c);
            InOwner.m_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(Coroutine InCoroutine)
        {
            InCoroutine.m_Done = true;
            InCoroutine.m_Owner.m_Coroutines.Remove(InCoroutine);
        }

        internal static void Clear()
        {
            foreach (Coroutine c in running.ToArray()) Stop(c);
            running.Clear();
        }

        // Moves the coroutine on to its next yield; a yielded IEnumerator runs nested, at once.
        private static void Advance(Coroutine InCoroutine)
        {
            while (!InCoroutine.m_Done)
            {
                if (InCoroutine.m_Stack.Count == 0)
                {
                    Stop(InCoroutine);
                    return;
                }
                IEnumerator top = InCoroutine.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop(InCoroutine);
                    return;
                }
                if (InCoroutine.m_Done) return;
                if (!more)
                {
                    InCoroutine.m_Stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    InCoroutine.m_Stack.Push(nested);
                    continue;
                }
                InCoroutine.m_Wait = current;
                InCoroutine.m_WaitFrame = Time.frameCount;
                if (current is WaitForSeconds wait) InCoroutine.m_WaitUntil = Time.time + wait.m_Seconds;
                return;
            }
        }

        private static bool IsReady(Coroutine InCoroutine, bool InEndOfFrame)
        {
            object wait = InCoroutine.m_Wait;
            if (wait is WaitForEndOfFrame) return InEndOfFrame;
            if (InEndOfFrame || InCoroutine.m_WaitFrame >= Time.frameCount) return false;
            if (wait is WaitForSeconds) return Time.time >= InCoroutine.m_WaitUntil;
            if (wait is CustomYieldInstruction custom) return !custom.keepWaiting;
            if (wait is AsyncOperation operation) return operation.isDone;
            if (wait is Coroutine other) return other.m_Done;
            return true;
        }

        internal static void Run(bool InEndOfFrame)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.m_Done && IsReady(c, InEndOfFrame)) Advance(c);
            }
            running.RemoveAll(c => c.m_Done);
        }
    }
}
