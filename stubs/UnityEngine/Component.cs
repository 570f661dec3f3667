// Stand-in for Unity's Component, Behaviour and MonoBehaviour (UnityEngine), with coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get => m_GameObject?.name; set => m_GameObject.name = value; }
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true, m_Awoken, m_Started;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && m_Awoken && gameObject.activeInHierarchy)
                    PlayerHost.Send(mb, value ? "OnEnable" : "OnDisable", null);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && Alive(this) && gameObject.activeInHierarchy;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal string m_Name;
        internal double m_WaitUntil;
        internal Coroutine m_WaitFor;
        internal bool m_Done;
        internal MonoBehaviour m_Owner;
        internal int m_Frame;

        // Runs the routine until it yields something that makes it wait.
        internal void Advance()
        {
            m_Frame = Time.frameCount;
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    PlayerHost.LogException(e, m_Owner.GetType().Name + " coroutine");
                    m_Done = true;
                    return;
                }
                if (m_Done) return;
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) m_Done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { m_Stack.Push(nested); continue; }
                if (y is WaitForSeconds w) m_WaitUntil = Time.s_Time + w.m_Seconds - 1e-6;
                else if (y is Coroutine c) m_WaitFor = c;
                // Any other yielded value, WaitForFixedUpdate included, only waits for the next
                // frame, while Unity resumes after WaitForFixedUpdate at the next physics step.
                return;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = PlayerHost.FindMethod(GetType(), methodName, value != null);
            if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
            return Begin((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
        }

        private Coroutine Begin(IEnumerator routine, string name)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name ?? this.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Name = name, m_Owner = this };
            co.m_Stack.Push(routine);
            m_Coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var co in m_Coroutines) if (co.m_Name == methodName) co.m_Done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in m_Coroutines) co.m_Done = true;
            m_Coroutines.Clear();
        }

        internal void StepCoroutines()
        {
            foreach (var co in m_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_Frame == Time.frameCount || (co.m_WaitFor != null && !co.m_WaitFor.m_Done) || Time.s_Time < co.m_WaitUntil) continue;
                co.m_WaitFor = null;
                co.Advance();
            }
            m_Coroutines.RemoveAll(c => c.m_Done);
        }
    }
}
