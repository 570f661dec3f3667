/*
 * Holds one entity row that maps an id to an asset name, parsed by column position from the split
 * row text.
 */
using GameFramework.DataTable;
using System.Collections.Generic;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 实体表。
    /// </summary>
    public class DREntity : IDataRow
    {
        /// <summary>
        /// 使用AvoidJIT函数避免Mono编译时对未使用泛型类型的移除
        /// </summary>
        private void AvoidJIT()
        {
            new Dictionary<int, DREntity>();
        }
        /// <summary>
        /// 实体编号。
        /// </summary>
        public int Id
        {
            get;
            private set;
        }

        /// <summary>
        /// 资源名称。
        /// </summary>
        public string AssetName
        {
            get;
            private set;
        }

        /// <summary>
        /// Id comes from column 1 and AssetName from column 3, taken as raw text. Columns 0 and 2
        /// are skipped, so a row needs at least 4 columns.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] dataTables = DataTableExtension.SplitDataRow(dataRowText);

            int index = 0;
            index++;
            Id = int.Parse(dataTables[index++]);
            index++;
            AssetName = dataTables[index++];
        }
    }
}
