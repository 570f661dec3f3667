/*
 * Parses one player row: identity, camp, ground and flight speeds, combat stats, flight height
 * limits, a ground distance and rotation speed. Setters are private, so parsing is the only
 * writer.
 */
using GameFramework;
using GameFramework.DataTable;

namespace DeformedSteelSpider
{
    public class DRPlayer : IDataRow
    {
        public void ParseDataRow(string dataRowText)
        {
            // Layout: 0 skipped, Id 1, 2 skipped, TypeId 3, Camp 4, MoveSpeed 5, FlySpeed 6,
            // AttackPower 7, Defense 8, MaxHp 9, MinFlyHeight 10, MaxFlyHeight 11, OnGroundDis 12,
            // RotateSpeed 13, FlyMoveSpeed 14; fewer than 15 fields throws.
            string[] dataArray = dataRowText.SplitDataRow();
            int index = 0;
            index++;//"Id"
            Id = int.Parse(dataArray[index++]);
            index++;//"CNName"
            TypeId = int.Parse(dataArray[index++]);
            Camp = int.Parse(dataArray[index++]).IntConvertToEnum<CampType>();
            MoveSpeed = float.Parse(dataArray[index++]);
            FlySpeed = float.Parse(dataArray[index++]);
            AttackPower = int.Parse(dataArray[index++]);
            Defense = int.Parse(dataArray[index++]);
            MaxHp = int.Parse(dataArray[index++]);
            MinFlyHeight = float.Parse(dataArray[index++]);
            MaxFlyHeight = float.Parse(dataArray[index++]);
            OnGroundDis = float.Parse(dataArray[index++]);
            RotateSpeed = float.Parse(dataArray[index++]);
            // FlyMoveSpeed is the last column even though it is declared next to FlySpeed;
            // reordering properties does not change the column order, only this method does.
            FlyMoveSpeed = float.Parse(dataArray[index]);
        }

        public int Id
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
        public int MaxHp
        {
            get;
            private set;
        }
        public float MoveSpeed
        {
            get;
            private set;
        }
        public float FlySpeed
        {
            get;
            private set;
        }
        public float FlyMoveSpeed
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

        /// <summary>
        /// Minimum and maximum come from separate columns; nothing here checks that the minimum is
        /// below the maximum.
        /// </summary>
        public float MinFlyHeight
        {
            get;
            private set;
        }
        public float MaxFlyHeight
        {
            get;
            private set;
        }
        public float OnGroundDis
        {
            get;
            private set;
        }
        public float RotateSpeed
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
            new System.Collections.Generic.Dictionary<int, DRPlayer>();
        }
    }
}
