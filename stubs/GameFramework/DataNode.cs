// Stand-in for Game Framework's data node tree (GameFramework.DataNode): named nodes that each hold one Variable.
using System.Collections.Generic;

namespace GameFramework.DataNode
{
    public interface IDataNode
    {
        T GetData<T>() where T : Variable;
        void SetData<T>(T data) where T : Variable;
        IDataNode GetChild(string name);
        IDataNode GetOrAddChild(string name);
    }

    public sealed class DataNode : IDataNode
    {
        private readonly Dictionary<string, DataNode> m_Children = new Dictionary<string, DataNode>();
        private Variable m_Data;

        public T GetData<T>() where T : Variable { return m_Data as T; }
        public void SetData<T>(T data) where T : Variable { m_Data = data; }

        public IDataNode GetChild(string name)
        {
            DataNode child;
            return m_Children.TryGetValue(name, out child) ? child : null;
        }

        public IDataNode GetOrAddChild(string name)
        {
            DataNode child;
            // Any string is accepted as a child name here, while Game Framework throws for names
            // that contain path separators.
            if (!m_Children.TryGetValue(name, out child))
            {
                m_Children.Add(name, child = new DataNode());
            }
            return child;
        }
    }
}
