// Stand-in for Game Framework's data table component (UnityGameFramework.Runtime.DataTableComponent): loads a
// table's text asset on a later frame, parses each non-blank, non-'#' line through a new row's ParseDataRow and
// hands the table out by row type.
using System;
using System.Collections.Generic;
using GameFramework.DataTable;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class DataTableComponent : GameFrameworkComponent
    {
        private readonly Dictionary<Type, object> m_DataTables = new Dictionary<Type, object>();
        private readonly LaterFrame m_Loads = new LaterFrame();

        public bool HasDataTable<T>() where T : class, IDataRow
        {
            return m_DataTables.ContainsKey(typeof(T));
        }

        public IDataTable<T> GetDataTable<T>() where T : class, IDataRow
        {
            object dataTable;
            return m_DataTables.TryGetValue(typeof(T), out dataTable) ? (IDataTable<T>)dataTable : null;
        }

        public void LoadDataTable(Type dataRowType, string dataTableAssetName, object userData)
        {
            m_Loads.Add(() => Load(dataRowType, dataTableAssetName, userData));
        }

        private void Load(Type dataRowType, string dataTableAssetName, object userData)
        {
            GameFramework.Event.GameEventArgs result;
            try
            {
                TextAsset textAsset = PlayerHost.LoadAsset(dataTableAssetName) as TextAsset;
                if (textAsset == null)
                {
                    throw new Exception("Can not load data table asset '" + dataTableAssetName + "'.");
                }
                object dataTable = Activator.CreateInstance(typeof(DataTable<>).MakeGenericType(dataRowType), dataRowType.Name);
                System.Reflection.MethodInfo addDataRow = dataTable.GetType().GetMethod("AddDataRow");
                foreach (string rawLine in textAsset.text.Split('\n'))
                {
                    string line = rawLine.TrimEnd('\r');
                    if (line.Trim().Length == 0 || line.StartsWith("#"))
                    {
                        continue;
                    }
                    IDataRow dataRow = (IDataRow)Activator.CreateInstance(dataRowType);
                    try
                    {
                        dataRow.ParseDataRow(line);
                    }
                    catch (Exception exception)
                    {
                        throw new Exception(string.Format("Can not parse data row '{0}': {1}", line, exception.Message));
                    }
                    addDataRow.Invoke(dataTable, new object[] { dataRow });
                }
                m_DataTables[dataRowType] = dataTable;
                result = LoadDataTableSuccessEventArgs.Create(dataRowType, dataTableAssetName, userData);
            }
            catch (Exception exception)
            {
                Exception inner = exception is System.Reflection.TargetInvocationException ? exception.InnerException : exception;
                GameFramework.Log.Warning("Load data table '{0}' failure: {1}", dataTableAssetName, inner.Message);
                result = LoadDataTableFailureEventArgs.Create(dataTableAssetName, inner.Message, userData);
            }
            GameEntry.GetComponent<EventComponent>().Fire(this, result);
        }

        private void Update()
        {
            m_Loads.Run();
        }
    }
}
