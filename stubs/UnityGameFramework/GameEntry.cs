// Stand-in for Game Framework's Unity entry (UnityGameFramework.Runtime.GameEntry, GameFrameworkComponent): the
// registry the components join in Awake; it and the reference pool clear on PlayerHost.Resetting. Also the small
// components, extensions and helpers the other components share (LogicBase: what EntityLogic and UIFormLogic share).
using System.Collections.Generic;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public static class GameEntry
    {
        private static readonly List<GameFrameworkComponent> s_Components = new List<GameFrameworkComponent>();

        static GameEntry()
        {
            PlayerHost.Resetting += Shutdown;
        }

        public static T GetComponent<T>() where T : GameFrameworkComponent
        {
            foreach (GameFrameworkComponent component in s_Components)
            {
                if (component is T)
                {
                    return (T)component;
                }
            }
            return null;
        }

        internal static void RegisterComponent(GameFrameworkComponent component)
        {
            if (s_Components.Exists(c => c.GetType() == component.GetType()))
            {
                GameFramework.Log.Error("Game Framework component type '{0}' is already exist.", component.GetType().FullName);
                return;
            }
            s_Components.Add(component);
        }

        public static void Shutdown()
        {
            s_Components.Clear();
            GameFramework.ReferencePool.ClearAll();
        }
    }

    public abstract class GameFrameworkComponent : MonoBehaviour
    {
        protected virtual void Awake()
        {
            GameEntry.RegisterComponent(this);
        }
    }

    public sealed class BaseComponent : GameFrameworkComponent
    {
        [SerializeField]
        private bool m_EditorResourceMode = false;

        public bool EditorResourceMode { get { return m_EditorResourceMode; } set { m_EditorResourceMode = value; } }
    }

    // Components the game fetches but whose modules it never uses.
    public sealed class DebuggerComponent : GameFrameworkComponent { }
    public sealed class DownloadComponent : GameFrameworkComponent { }
    public sealed class FsmComponent : GameFrameworkComponent { }
    public sealed class NetworkComponent : GameFrameworkComponent { }
    public sealed class ObjectPoolComponent : GameFrameworkComponent { }
    public sealed class SceneComponent : GameFrameworkComponent { }

    public static class GameObjectExtension
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            if (component == null)
            {
                component = gameObject.AddComponent<T>();
            }
            return component;
        }

        public static void SetLayerRecursively(this GameObject gameObject, int layer)
        {
            foreach (Transform t in gameObject.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.layer = layer;
            }
        }
    }

    public class VarInt : GameFramework.Variable<int>
    {
        public VarInt() { }
        public VarInt(int value) { Value = value; }
        public static implicit operator VarInt(int value) { return new VarInt(value); }
        public static implicit operator int(VarInt value) { return value.Value; }
    }

    // What entity and UI form logics share: Available (and the gameObject active) while shown or open, OnInit once,
    // OnUpdate every frame while available.
    public abstract class LogicBase : MonoBehaviour
    {
        public bool Available { get; private set; }

        protected internal virtual void OnInit(object userData) { }

        protected internal virtual void OnUpdate(float elapseSeconds, float realElapseSeconds) { }

        internal void SetAvailable(bool available)
        {
            Available = available;
            gameObject.SetActive(available);
        }

        // Calls OnUpdate of each available logic still in the list (callbacks may change it).
        internal static void UpdateAll<T>(List<T> items, System.Func<T, LogicBase> logicOf)
        {
            foreach (T item in items.ToArray())
            {
                if (items.Contains(item) && logicOf(item).Available)
                {
                    logicOf(item).OnUpdate(Time.deltaTime, Time.deltaTime);
                }
            }
        }
    }

    // Work queued now and run in a later Update of the owning component (as an asynchronous load would finish).
    internal sealed class LaterFrame
    {
        private readonly List<System.Action> m_Pending = new List<System.Action>();

        public void Add(System.Action action) { m_Pending.Add(action); }

        public void Run()
        {
            System.Action[] actions = m_Pending.ToArray();
            m_Pending.Clear();
            foreach (System.Action action in actions)
            {
                action();
            }
        }
    }

    internal static class TypeFinder
    {
        // A type by its full name in any loaded assembly (the game's types live outside this one).
        public static System.Type Find(string fullName)
        {
            foreach (System.Reflection.Assembly assembly in System.AppDomain.CurrentDomain.GetAssemblies())
            {
                System.Type type = assembly.GetType(fullName);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }
    }
}
