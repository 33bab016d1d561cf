using System;
using System.Collections.Generic;

namespace ThirdParty.Event
{
    /// <summary>
    /// Listeners per EventKey, kept as one multicast delegate each, so a listener may remove itself
    /// (or others) while an event is dispatched.
    /// </summary>
    public static class EventDispatcher
    {
        private static readonly Dictionary<EventKey, Delegate> listeners = new Dictionary<EventKey, Delegate>();

        public static void AddEventListener<T>(EventKey InKey, Action<T> InHandler)
        {
            listeners.TryGetValue(InKey, out Delegate current);
            listeners[InKey] = Delegate.Combine(current, InHandler);
        }

        public static void RemoveEventListener<T>(EventKey InKey, Action<T> InHandler)
        {
            listeners.TryGetValue(InKey, out Delegate current);
            listeners[InKey] = Delegate.Remove(current, InHandler);
        }

        public static void DispatchEvent<T>(EventKey InKey, T InArg)
        {
            if (listeners.TryGetValue(InKey, out Delegate current) && null != current)
            {
                ((Action<T>)current)(InArg);
            }
        }
    }
}
