/*
 * Parses one level row into a time limit and spawn counts for each enemy kind, boss kind, aircraft
 * and monsters. Values are fixed at parse time because every setter is private.
 */
using GameFramework;
using GameFramework.DataTable;

namespace DeformedSteelSpider
{
    public class DRLevel : IDataRow
    {
        public void ParseDataRow(string dataRowText)
        {
            // Layout after splitting: 0 skipped, Id at 1, 2 skipped, MaxTime at 3, six enemy
            // counts at 4 to 9, four boss counts at 10 to 13, AircraftCount at 14, MonsterCount at
            // 15; a row with fewer than 16 fields throws IndexOutOfRangeException.
            string[] dataArray = dataRowText.SplitDataRow();
            int index = 0;
            index++;//"Id"
            // int.Parse and float.Parse throw FormatException on a non-numeric cell, which aborts
            // parsing of the whole row.
            Id = int.Parse(dataArray[index++]);
            index++;//"CNName"
            MaxTime = float.Parse(dataArray[index++]);
            Enemy10001Count = int.Parse(dataArray[index++]);
            Enemy10002Count = int.Parse(dataArray[index++]);
            Enemy10003Count = int.Parse(dataArray[index++]);
            Enemy10004Count = int.Parse(dataArray[index++]);
            Enemy10005Count = int.Parse(dataArray[index++]);
            Enemy10006Count = int.Parse(dataArray[index++]);
            Boss10001Count = int.Parse(dataArray[index++]);
            Boss10002Count = int.Parse(dataArray[index++]);
            Boss10003Count = int.Parse(dataArray[index++]);
            Boss10004Count = int.Parse(dataArray[index++]);
            AircraftCount = int.Parse(dataArray[index++]);
            // The last read does not advance index because nothing follows; any fields past 15 are
            // ignored.
            MonsterCount = int.Parse(dataArray[index]);
        }

        public int Id
        {
            get;
            private set;
        }

        /// <summary>
        /// Read as a float, so fractional values such as 90.5 parse.
        /// </summary>
        public float MaxTime
        {
            get;
            private set;
        }

        /// <summary>
        /// Each count is a plain int; negative values are not rejected here.
        /// </summary>
        public int Enemy10001Count
        {
            get;
            private set;
        }

        public int Enemy10002Count
        {
            get;
            private set;
        }

        public int Enemy10003Count
        {
            get;
            private set;
        }

        public int Enemy10004Count
        {
            get;
            private set;
        }

        public int Enemy10005Count
        {
            get;
            private set;
        }

        public int Enemy10006Count
        {
            get;
            private set;
        }
        public int Boss10001Count
        {
            get;
            private set;
        }
        public int Boss10002Count
        {
            get;
            private set;
        }
        public int Boss10003Count
        {
            get;
            private set;
        }
        public int Boss10004Count
        {
            get;
            private set;
        }
        public int AircraftCount
        {
            get;
            private set;
        }
        public int MonsterCount
        {
            get;
            private set;
        }
        // 请不要删除此代码，因为AOT的原因
        // 这个代码永远不会被执行，但是Mono AOT编译的时候会把需要用到的类型捕获
        // 否则使用JIT编译时才会捕获，iOS下会有部分情况报错
        // 如果只有Mono Target时可以保留下列代码，CoreCLR不需要下列代码亦可正常使用
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRLevel>();
        }
    }
}
