/*
 * Splits one tab-separated data-table row into fields.
 */
namespace DeformedSteelSpider
{
    public static class DataTableExtension
    {
        private static readonly char[] DataSplitSeparators = new char[] { '\t' };

        /// <summary>
        /// 按制表符拆分一行数据表文本，首列为空列。
        /// </summary>
        public static string[] SplitDataRow(this string dataRowText)
        {
            // StringSplitOptions.None keeps empty cells, so "\ta\t\tb" gives four fields and
            // column indexes stay fixed.
            return dataRowText.Split(DataSplitSeparators, System.StringSplitOptions.None);
        }
    }
}
