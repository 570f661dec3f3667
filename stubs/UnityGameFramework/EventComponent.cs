// Stand-in for Game Framework's event component (UnityGameFramework.Runtime.EventComponent): handlers by event id;
// Fire queues to the next Update, FireNow dispatches at once; the args go back to the ReferencePool afterwards.
// A handler unsubscribed while an event is dispatched is not called for it; one subscribed twice to an id, or
// unsubscribed when it is not there, throws.
using System;
using System.Collections.Generic;
using GameFramework;

namespace UnityGameFramework.Runtime
{
    public sealed class EventComponent : GameFrameworkComponent
    {
        private readonly Dictionary<int, List<EventHandler<global::GameEventArgs>>> m_Handlers = new Dictionary<int, List<EventHandler<global::GameEventArgs>>>();
        private readonly Queue<KeyValuePair<object, global::GameEventArgs>> m_Events = new Queue<KeyValuePair<object, global::GameEventArgs>>();

        public void Subscribe(int id, EventHandler<global::GameEventArgs> handler)
        {
            List<EventHandler<global::GameEventArgs>> handlers;
            if (!m_Handlers.TryGetValue(id, out handlers))
            {
                m_Handlers.Add(id, handlers = new List<EventHandler<global::GameEventArgs>>());
            }
            if (handlers.Contains(handler))
            {
                throw new InvalidOperationException(string.Format("Event '{0}' not allow duplicate handler.", id));
            }
            handlers.Add(handler);
        }

        public void Unsubscribe(int id, EventHandler<global::GameEventArgs> handler)
        {
            List<EventHandler<global::GameEventArgs>> handlers;
            if (!m_Handlers.TryGetValue(id, out handlers) || !handlers.Remove(handler))
            {
                throw new InvalidOperationException(string.Format("Event '{0}' not exists specified handler.", id));
            }
        }

        public bool Check(int id, EventHandler<global::GameEventArgs> handler)
        {
            List<EventHandler<global::GameEventArgs>> handlers;
            return m_Handlers.TryGetValue(id, out handlers) && handlers.Contains(handler);
        }

        public void Fire(object sender, global::GameEventArgs e)
        {
            m_Events.Enqueue(new KeyValuePair<object, global::GameEventArgs>(sender, e));
        }

        public void FireNow(object sender, global::GameEventArgs e)
        {
            Dispatch(sender, e);
        }

        private void Dispatch(object sender, global::GameEventArgs e)
        {
            try
            {
                List<EventHandler<global::GameEventArgs>> handlers;
                if (m_Handlers.TryGetValue(e.Id, out handlers))
                {
                    foreach (EventHandler<global::GameEventArgs> handler in handlers.ToArray())
                    {
                        if (handlers.Contains(handler))
                        {
                            handler(sender, e);
                        }
                    }
                }
            }
            finally
            {
                ReferencePool.Release(e);
            }
        }

        // Events fired while dispatching wait for the next frame.
        private void Update()
        {
            int count = m_Events.Count;
            while (count-- > 0 && m_Events.Count > 0)
            {
                KeyValuePair<object, global::GameEventArgs> pair = m_Events.Dequeue();
                Dispatch(pair.Key, pair.Value);
            }
        }
    }
}
