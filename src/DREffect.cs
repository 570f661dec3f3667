/*
 * Holds one effect row, an id and a lifetime in seconds, parsed by column position from the split
 * row text.
 */
using GameFramework.DataTable;
using System.Collections.Generic;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 特效表。
    /// </summary>
    public class DREffect : IDataRow
    {
        /// <summary>
        /// 使用AvoidJIT函数避免Mono编译时对未使用泛型类型的移除
        /// </summary>
        private void AvoidJIT()
        {
            new Dictionary<int, DREffect>();
        }
        /// <summary>
        /// 特效编号。
        /// </summary>
        public int Id
        {
            get;
            private set;
        }

        /// <summary>
        /// 存活时间（秒）。
        /// </summary>
        public float SurvivalTime
        {
            get;
            private set;
        }

        /// <summary>
        /// Reads column 1 as Id and column 3 as SurvivalTime and skips columns 0 and 2, so a row
        /// needs at least 4 columns.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] dataTables = DataTableExtension.SplitDataRow(dataRowText);

            int index = 0;
            index++;
            Id = int.Parse(dataTables[index++]);
            index++;
            SurvivalTime = float.Parse(dataTables[index++]);
        }
    }
}
