/*
 * Parses one scene row into an id, an asset name and a background music id.
 */
using GameFramework.DataTable;

namespace DeformedSteelSpider
{
    public class DRScene : IDataRow
    {
        /// <summary>
        /// The protected setter leaves Id writable by subclasses; the other two are set only by
        /// parsing.
        /// </summary>
        public int Id
        {
            get;
            protected set;

        }
        public string AssetName
        {
            get;
            private set;
        }
        public int BackgroundMusicId
        {
            get;
            private set;
        }

        public void ParseDataRow(string dataRowText)
        {
            // Columns 0 and 2 are skipped; Id at 1, AssetName at 3, BackgroundMusicId at 4, so a
            // row needs five fields.
            string[] dataArray = dataRowText.SplitDataRow();
            int index = 0;
            index++;//"Id"
            Id = int.Parse(dataArray[index++]);
            index++;//"CNName"
            AssetName = dataArray[index++];
            BackgroundMusicId = int.Parse(dataArray[index++]);
        }
        // 请不要删除此代码，因为AOT的原因
        // 这个代码永远不会被执行，但是Mono AOT编译的时候会把需要用到的类型捕获
        // 否则使用JIT编译时才会捕获，iOS下会有部分情况报错
        // 如果只有Mono Target时可以保留下列代码，CoreCLR不需要下列代码亦可正常使用
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRScene>();
        }
    }
}
