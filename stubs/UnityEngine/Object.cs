// Stand-in for Unity's Object (UnityEngine): names, Unity's null check for destroyed objects, Instantiate and Destroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name;
        internal bool m_Destroyed;

        public virtual string name { get => m_Name; set => m_Name = value; }

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.m_Destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb) return !la && !lb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => Alive(this) ? $"{name} ({GetType().FullName})" : "null";

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        // A prefab asset builds a live copy from its JSON; a live GameObject is copied through its own prefab if it came from one.
        public static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null || source.m_PrefabNode == null)
                throw new NotSupportedException("Instantiate: only prefab assets (PlayerHost.LoadAsset) can be copied: " + original);
            GameObject go = PrefabLoader.Build(source.m_PrefabNode.Value, parent, null);
            return original is Component c ? go.GetComponent(c.GetType()) : go;
        }

        internal static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();

        // As in Unity, the object goes at the end of the frame (or after t seconds).
        public static void Destroy(Object obj, float t = 0)
        {
            if (Alive(obj)) s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else if (Alive(obj)) obj.m_Destroyed = true;
        }

        // Components of T on active objects, in creation order.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var go in PlayerHost.s_Objects.ToArray())
                if (go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
            return list.ToArray();
        }
    }
}
