// Stand-in for Game Framework's data table component (UnityGameFramework.Runtime.DataTableComponent): loads a
// table's text asset on a later frame (TextLoadingComponent), parses each line through a new row's ParseDataRow and
// hands the table out by row type.
using System;
using System.Collections.Generic;
using System.Reflection;
using GameFramework.DataTable;

namespace UnityGameFramework.Runtime
{
    public sealed class DataTableComponent : TextLoadingComponent
    {
        private readonly Dictionary<Type, object> m_DataTables = new Dictionary<Type, object>();

        public IDataTable<T> GetDataTable<T>() where T : class, IDataRow
        {
            object dataTable;
            return m_DataTables.TryGetValue(typeof(T), out dataTable) ? (IDataTable<T>)dataTable : null;
        }

        public void LoadDataTable(Type dataRowType, string dataTableAssetName, object userData)
        {
            object dataTable = Activator.CreateInstance(typeof(DataTable<>).MakeGenericType(dataRowType), dataRowType.Name);
            MethodInfo addDataRow = dataTable.GetType().GetMethod("AddDataRow");
            LoadText(dataTableAssetName, line =>
            {
                IDataRow dataRow = (IDataRow)Activator.CreateInstance(dataRowType);
                dataRow.ParseDataRow(line);
                addDataRow.Invoke(dataTable, BindingFlags.DoNotWrapExceptions, null, new object[] { dataRow }, null);
            }, () =>
            {
                m_DataTables[dataRowType] = dataTable;
                return LoadDataTableSuccessEventArgs.Create(dataTableAssetName, userData);
            }, error => LoadDataTableFailureEventArgs.Create(dataTableAssetName, error, userData));
        }
    }
}
