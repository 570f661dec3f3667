// Stand-in for Unity's GameObject (UnityEngine): components, active state, tag, layer, lookups and SendMessage.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal JsonElement? m_PrefabNode;          // set on prefab assets only
        private Transform m_Transform;
        private bool m_Active = true;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_Transform = new Transform();
            Attach(m_Transform);
            if (inScene) PlayerHost.s_Objects.Add(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && !m_Destroyed && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public static GameObject FindWithTag(string tag)
        {
            var all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, and FindWithTag gives null,
        /// while Unity throws a UnityException for undefined tags.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            PlayerHost.s_Objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            if (value)
            {
                m_Active = true;
                if (activeInHierarchy) PlayerHost.WakeTree(this);
            }
            else
            {
                var was = new List<GameObject>();
                PlayerHost.Collect(this, was, false);
                m_Active = false;
                foreach (var go in was) PlayerHost.Disable(go);
            }
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb) PlayerHost.s_Behaviours.Add(mb);
            if (c is Collider col) PlayerHost.s_Colliders.Add(col);
            if (c is Rigidbody rb) PlayerHost.s_Bodies.Add(rb);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return m_Transform;
            if (type == typeof(RectTransform) || typeof(Canvas).IsAssignableFrom(type) || type.Namespace == "UnityEngine.UI")
            {
                EnsureRectTransform();
                if (type == typeof(RectTransform)) return m_Transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (PrefabLoader.s_Building == 0 && activeInHierarchy) PlayerHost.Wake(c as MonoBehaviour);
            return c;
        }

        private void EnsureRectTransform()
        {
            if (m_Transform is RectTransform) return;
            var r = new RectTransform();
            m_Transform.CopyTo(r);
            m_Transform.m_Destroyed = true;
            m_Components[m_Components.IndexOf(m_Transform)] = r;
            r.m_GameObject = this;
            m_Transform = r;
        }

        internal void RemoveComponent(Component c)
        {
            if (!Alive(c) || c is Transform) return;
            if (c is MonoBehaviour mb) PlayerHost.Retire(mb, activeInHierarchy);
            m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        internal void DestroyNow()
        {
            if (m_Destroyed) return;
            bool active = activeInHierarchy;
            foreach (Transform child in m_Transform.m_Children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in m_Components.ToArray())
            {
                if (c is MonoBehaviour mb) PlayerHost.Retire(mb, active);
                c.m_Destroyed = true;
            }
            m_Transform.SetParent(null, false);
            m_Destroyed = true;
            PlayerHost.s_Objects.Remove(this);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components) if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var objects = new List<GameObject>();
            if (includeInactive || activeInHierarchy) PlayerHost.Collect(this, objects, includeInactive);
            var list = new List<T>();
            foreach (var go in objects)
                foreach (var c in go.m_Components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!PlayerHost.SendAll(this, methodName, value)) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
    }
}
