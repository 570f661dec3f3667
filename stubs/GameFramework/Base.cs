// Stand-in for Game Framework's core (GameFramework): IReference, ReferencePool, Log, Variable and Utility.Json.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace GameFramework
{
    public interface IReference
    {
        void Clear();
    }

    // Pools cleared objects by type; Acquire reuses a released one or makes a new one.
    public static class ReferencePool
    {
        private static readonly Dictionary<Type, Stack<IReference>> s_Pools = new Dictionary<Type, Stack<IReference>>();

        public static T Acquire<T>() where T : class, IReference, new()
        {
            Stack<IReference> pool;
            if (s_Pools.TryGetValue(typeof(T), out pool) && pool.Count > 0)
            {
                return (T)pool.Pop();
            }
            return new T();
        }

        public static void Release(IReference reference)
        {
            reference.Clear();
            Stack<IReference> pool;
            if (!s_Pools.TryGetValue(reference.GetType(), out pool))
            {
                s_Pools.Add(reference.GetType(), pool = new Stack<IReference>());
            }
            // A reference that is already pooled is skipped without a word here, while Game
            // Framework's pool throws on a double release when strict checking is on.
            if (!pool.Contains(reference))
            {
                pool.Push(reference);
            }
        }

        public static void ClearAll()
        {
            s_Pools.Clear();
        }
    }

    // Writes through the engine host's log with a level prefix.
    public static class Log
    {
        private static void Write(string level, string message)
        {
            UnityEngine.PlayerHost.Log("[" + level + "] " + message);
        }

        private static string Format(string format, object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }

        public static void Info(string format, params object[] args) { Write("Info", Format(format, args)); }
        public static void Warning(object message) { Write("Warning", message == null ? "null" : message.ToString()); }
        public static void Warning(string format, params object[] args) { Write("Warning", Format(format, args)); }
        public static void Error(string format, params object[] args) { Write("Error", Format(format, args)); }
    }

    public abstract class Variable
    {
    }

    public abstract class Variable<T> : Variable
    {
        public T Value { get; set; }
        public override string ToString() { return Value == null ? "<Null>" : Value.ToString(); }
    }

    public static partial class Utility
    {
        public static class Json
        {
            private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, IncludeFields = true };

            public static string ToJson(object obj)
            {
                // Serializes with System.Text.Json directly, while Game Framework's Utility.Json
                // hands the work to a JSON helper that must be set first and throws when none is
                // set.
                return JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType(), s_Options);
            }

            public static T ToObject<T>(string json)
            {
                return JsonSerializer.Deserialize<T>(json, s_Options);
            }
        }
    }
}
