// Stand-in for Game Framework's data node component (UnityGameFramework.Runtime.DataNodeComponent): a tree of
// named nodes reached by dotted paths ("Level.TargetLevel"), each holding one Variable.
using GameFramework;
using GameFramework.DataNode;

namespace UnityGameFramework.Runtime
{
    public sealed class DataNodeComponent : GameFrameworkComponent
    {
        private static readonly char[] s_PathSplitSeparator = new char[] { '.', '/', '\\' };
        private readonly DataNode m_Root = new DataNode();

        public T GetData<T>(string path) where T : Variable
        {
            IDataNode node = GetNode(path);
            return node == null ? null : node.GetData<T>();
        }

        public void SetData<T>(string path, T data) where T : Variable
        {
            GetOrAddNode(path).SetData(data);
        }

        private IDataNode GetNode(string path)
        {
            IDataNode node = m_Root;
            foreach (string name in path.Split(s_PathSplitSeparator, System.StringSplitOptions.RemoveEmptyEntries))
            {
                node = node.GetChild(name);
                if (node == null)
                {
                    return null;
                }
            }
            return node;
        }

        public IDataNode GetOrAddNode(string path)
        {
            IDataNode node = m_Root;
            foreach (string name in path.Split(s_PathSplitSeparator, System.StringSplitOptions.RemoveEmptyEntries))
            {
                node = node.GetOrAddChild(name);
            }
            return node;
        }
    }
}
