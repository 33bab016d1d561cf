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

    /// <summary>
    /// Unlike Unity's, this class does not implement IEnumerator. The coroutine runner polls
    /// keepWaiting itself each frame.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            isDone = true;
            try
            {
                completed?.Invoke(this);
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
        internal IEnumerator m_Routine;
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
            Coroutine c = new Coroutine { m_Owner = InOwner, m_Routine = InRoutine };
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

        // Moves the coroutine on to its next yield.
        private static void Advance(Coroutine InCoroutine)
        {
            bool more;
            try
            {
                more = InCoroutine.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (InCoroutine.m_Done) return;
            if (!more)
            {
                Stop(InCoroutine);
                return;
            }
            object current = InCoroutine.m_Routine.Current;
            // A nested routine runs as a coroutine of the same owner; this one waits for it.
            if (current is IEnumerator nested) current = Start(InCoroutine.m_Owner, nested);
            InCoroutine.m_Wait = current;
            InCoroutine.m_WaitFrame = Time.frameCount;
            if (current is WaitForSeconds wait) InCoroutine.m_WaitUntil = Time.time + wait.m_Seconds;
        }

        private static bool IsReady(Coroutine InCoroutine, bool InEndOfFrame)
        {
            object wait = InCoroutine.m_Wait;
            if (wait is WaitForEndOfFrame) return InEndOfFrame;
            if (InEndOfFrame || InCoroutine.m_WaitFrame >= Time.frameCount) return false;
            if (wait is WaitForSeconds) return Time.time >= InCoroutine.m_WaitUntil;
            if (wait is CustomYieldInstruction custom) return !custom.keepWaiting;
            if (wait is AsyncOperation operation) return operation.isDone;
            if (wait is Coroutine nested) return nested.m_Done;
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
