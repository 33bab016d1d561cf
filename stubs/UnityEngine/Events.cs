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

        public void Invoke(object[] InEventArgs)
        {
            if (!Object.IsAlive(Target)) return;
            foreach (MethodInfo method in Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (method.Name != MethodName) continue;
                ParameterInfo[] parameters = method.GetParameters();
                object[] args;
                if (HasArgument && parameters.Length == 1)
                {
                    args = new[] { ConvertArgument(Argument, parameters[0].ParameterType) };
                }
                else if (!HasArgument && parameters.Length == InEventArgs.Length)
                {
                    args = InEventArgs;
                }
                else if (!HasArgument && parameters.Length == 0)
                {
                    args = null;
                }
                else
                {
                    continue;
                }
                try
                {
                    method.Invoke(Target, args);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
            Debug.LogError("Persistent call " + Target.GetType().Name + "." + MethodName + " has no matching method.");
        }

        private static object ConvertArgument(object InValue, Type InType)
        {
            if (InValue == null || InType.IsInstanceOfType(InValue)) return InValue;
            if (InType.IsEnum) return InValue is string s ? Enum.Parse(InType, s) : Enum.ToObject(InType, InValue);
            return Convert.ChangeType(InValue, InType, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        private readonly List<Delegate> m_Calls = new List<Delegate>();

        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }

        public void RemoveAllListeners() { m_Calls.Clear(); }

        protected void AddCall(Delegate InCall) { m_Calls.Add(InCall); }

        protected void RemoveCall(Delegate InCall)
        {
            int index = m_Calls.FindIndex(d => d.Equals(InCall));
            if (index >= 0) m_Calls.RemoveAt(index);
        }

        // Runs the persistent calls; returns the runtime listeners for the caller to run.
        protected Delegate[] InvokePersistent(params object[] InArgs)
        {
            Delegate[] runtime = m_Calls.ToArray();
            foreach (PersistentCall call in m_PersistentCalls.ToArray()) call.Invoke(InArgs);
            return runtime;
        }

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

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction InCall) { AddCall(InCall); }
        public void RemoveListener(UnityAction InCall) { RemoveCall(InCall); }
        public void Invoke()
        {
            foreach (Delegate call in InvokePersistent()) ((UnityAction)call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> InCall) { AddCall(InCall); }
        public void RemoveListener(UnityAction<T0> InCall) { RemoveCall(InCall); }
        public void Invoke(T0 InArg0)
        {
            foreach (Delegate call in InvokePersistent(InArg0)) ((UnityAction<T0>)call)(InArg0);
        }
    }
}
