// Stand-in for Game Framework's data tables (GameFramework.DataTable): IDataRow, IDataTable<T> and the table itself.
using System.Collections.Generic;
using System.Linq;

namespace GameFramework.DataTable
{
    public interface IDataRow
    {
        int Id { get; }
        void ParseDataRow(string dataRowText);
    }

    public interface IDataTable<T> where T : IDataRow
    {
        int Count { get; }
        T MinIdDataRow { get; }
        T MaxIdDataRow { get; }
        T GetDataRow(int id);
        T[] GetAllDataRows();
    }

    // Rows kept in id order.
    public sealed class DataTable<T> : IDataTable<T> where T : class, IDataRow
    {
        private readonly SortedDictionary<int, T> m_Rows = new SortedDictionary<int, T>();

        public DataTable(string name) { Name = name; }

        public string Name { get; private set; }
        public int Count { get { return m_Rows.Count; } }
        public T MinIdDataRow { get { return m_Rows.Count > 0 ? m_Rows.First().Value : null; } }
        public T MaxIdDataRow { get { return m_Rows.Count > 0 ? m_Rows.Last().Value : null; } }

        public T GetDataRow(int id)
        {
            T row;
            return m_Rows.TryGetValue(id, out row) ? row : null;
        }

        public T[] GetAllDataRows() { return m_Rows.Values.ToArray(); }

        public void AddDataRow(T row)
        {
            if (m_Rows.ContainsKey(row.Id))
            {
                // Throws a plain System.Exception, while Game Framework throws its
                // GameFrameworkException for a duplicate id.
                throw new System.Exception(string.Format("Data table '{0}' already has a row with id '{1}'.", Name, row.Id));
            }
            m_Rows.Add(row.Id, row);
        }
    }
}
