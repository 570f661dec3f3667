/*
 * Parses one monster row: identity, camp, combat stats, spawn bounds and AI distances. Monster and
 * aircraft data constructors copy these values and use RangeX, RangeY and RangeZ to pick a spawn
 * position.
 */
using GameFramework;
using GameFramework.DataTable;

namespace DeformedSteelSpider
{
    public class DRMonster : IDataRow
    {
        public void ParseDataRow(string dataRowText)
        {
            // Unlike the other row parsers here, no name column is skipped: 0 skipped, Id 1, Name
            // 2, TypeId 3, Camp 4, MoveSpeed 5, AttackPower 6, Defense 7, MaxHp 8, RangeX 9,
            // RangeY 10, RangeZ 11, AttackCd 12, ActiveRange 13, AttackDistance 14,
            // PatrolMinDeviation 15, ViewableRange 16, HeadName 17; rows need 18 fields.
            string[] dataArray = dataRowText.SplitDataRow();
            int index = 0;
            index++;//"Id"
            Id = int.Parse(dataArray[index++]);
            Name = dataArray[index++];
            TypeId = int.Parse(dataArray[index++]);
            // The camp column holds an integer that IntConvertToEnum maps onto CampType.
            Camp = int.Parse(dataArray[index++]).IntConvertToEnum<CampType>();
            MoveSpeed = float.Parse(dataArray[index++]);
            AttackPower = int.Parse(dataArray[index++]);
            Defense = int.Parse(dataArray[index++]);
            MaxHp = int.Parse(dataArray[index++]);
            RangeX = int.Parse(dataArray[index++]);
            RangeY = float.Parse(dataArray[index++]);
            RangeZ = int.Parse(dataArray[index++]);
            AttackCd = float.Parse(dataArray[index++]);
            ActiveRange = float.Parse(dataArray[index++]);
            AttackDistance = float.Parse(dataArray[index++]);
            PatrolMinDeviation = float.Parse(dataArray[index++]);
            ViewableRange = float.Parse(dataArray[index++]);
            HeadName = dataArray[index];
        }

        public int Id
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        public int TypeId
        {
            get;
            private set;
        }
        public CampType Camp
        {
            get;
            private set;
        }

        public float MoveSpeed
        {
            get;
            private set;
        }

        public int AttackPower
        {
            get;
            private set;
        }

        public int Defense
        {
            get;
            private set;
        }

        public int MaxHp
        {
            get;
            private set;
        }

        /// <summary>
        /// Integer half-width of the spawn area on X: spawn X is drawn between -RangeX and RangeX.
        /// </summary>
        public int RangeX
        {
            get;
            private set;
        }

        /// <summary>
        /// Float, unlike X and Z, and used as the fixed spawn height rather than a range.
        /// </summary>
        public float RangeY
        {
            get;
            private set;
        }

        /// <summary>
        /// Integer half-depth of the spawn area on Z, used the same way as RangeX.
        /// </summary>
        public int RangeZ
        {
            get;
            private set;
        }
        public float AttackCd
        {
            get;
            private set;
        }

        public float ActiveRange
        {
            get;
            private set;
        }

        public float AttackDistance
        {
            get;
            private set;
        }

        public float PatrolMinDeviation
        {
            get;
            private set;
        }

        public float ViewableRange
        {
            get;
            private set;
        }

        public string HeadName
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
            new System.Collections.Generic.Dictionary<int, DRMonster>();
        }
    }
}
