/*
 * Fetches one row by id from the loaded data table for row type T through the framework's
 * data-table component.
 */
using GameFramework.DataTable;

namespace DeformedSteelSpider
{
    public static class DataTableUtility
    {
        /// <summary>
        /// 从已加载的数据表中取一行，没有该行时返回 null。
        /// </summary>
        public static T GetData<T>(int id) where T : class, IDataRow
        {
            return GameEntry.DataTable.GetDataTable<T>().GetDataRow(id);
        }
    }
}
