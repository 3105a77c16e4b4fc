// Stand-in for the host's message bus (namespace MessageHelper, static class MessageHelper): string-keyed listeners,
// untyped and typed (one argument) broadcast, as the blueprint nodes and the host console use it.
using System;
using System.Collections.Generic;

namespace MessageHelper
{
    public static class MessageHelper
    {
        private static readonly Dictionary<string, List<Delegate>> Listeners = new Dictionary<string, List<Delegate>>();

        public static void AddListener(string msg, Action callback)
        {
            Add(msg, callback);
        }

        public static void AddListener<T>(string msg, Action<T> callback)
        {
            Add(msg, callback);
        }

        public static void RemoveListener(string msg, Action callback)
        {
            Remove(msg, callback);
        }

        public static void RemoveListener<T>(string msg, Action<T> callback)
        {
            Remove(msg, callback);
        }

        /// <summary>Calls the listeners of msg that take no argument.</summary>
        public static void BroadcastMsg(string msg)
        {
            foreach (Delegate d in Snapshot(msg))
            {
                (d as Action)?.Invoke();
            }
        }

        /// <summary>Calls the listeners of msg that take an argument of type T.</summary>
        public static void BroadcastMsg<T>(string msg, T arg)
        {
            foreach (Delegate d in Snapshot(msg))
            {
                (d as Action<T>)?.Invoke(arg);
            }
        }

        private static void Add(string msg, Delegate callback)
        {
            if (msg == null || callback == null) return;
            if (!Listeners.TryGetValue(msg, out var list)) Listeners[msg] = list = new List<Delegate>();
            list.Add(callback);
        }

        private static void Remove(string msg, Delegate callback)
        {
            if (msg != null && Listeners.TryGetValue(msg, out var list))
            {
                int i = list.FindIndex(d => d.Equals(callback));
                if (i >= 0) list.RemoveAt(i);
            }
        }

        private static List<Delegate> Snapshot(string msg)
        {
            return msg != null && Listeners.TryGetValue(msg, out var list) ? new List<Delegate>(list) : new List<Delegate>();
        }
    }
}
