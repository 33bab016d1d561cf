// Stand-in for the Unity engine's events (UnityEngine.Events); plain, written from what src/ calls.
// Persistent calls (set in a view file) run first, then the listeners added at runtime, like Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 InArg0);
    public delegate void UnityAction<T0, T1>(T0 InArg0, T1 InArg1);

    // A call to a public method of an object in a view, with an optional constant argument.
    internal sealed class PersistentCall
    {
        public Object Target;
        public string MethodName;
        public bool HasArgument;
        public object Argument;

        public void Invoke()
        {
            if (!Object.IsAlive(Target)) return;
            object[] args = HasArgument ? new[] { Argument } : new object[0];
            foreach (MethodInfo method in Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (method.Name != MethodName || method.GetParameters().Length != args.Length) continue;
                Engine.Invoke(Target, method, args);
                return;
            }
            Debug.LogError("Persistent call " + Target.GetType().Name + "." + MethodName + " has no matching method.");
        }
    }

    public abstract class UnityEventBase
    {
        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        protected readonly List<Delegate> m_Calls = new List<Delegate>();

        // A copy for Instantiate: persistent calls kept (targets remapped), runtime listeners dropped.
        internal UnityEventBase CloneWith(Func<Object, Object> InRemap)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (PersistentCall call in m_PersistentCalls)
            {
                copy.m_PersistentCalls.Add(new PersistentCall { Target = InRemap(call.Target), MethodName = call.MethodName, HasArgument = call.HasArgument, Argument = call.Argument });
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction InCall) { m_Calls.Add(InCall); }
        public void RemoveListener(UnityAction InCall) { m_Calls.Remove(InCall); }

        public void Invoke()
        {
            Delegate[] runtime = m_Calls.ToArray();
            foreach (PersistentCall call in m_PersistentCalls.ToArray()) call.Invoke();
            foreach (Delegate call in runtime) ((UnityAction)call)();
        }
    }

    // No view sets a persistent call on it and nothing invokes it here: it keeps its listeners.
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> InCall) { m_Calls.Add(InCall); }
    }
}
