/*
 * Holds one boss row of a data table. ParseDataRow splits the row text and fills the properties in
 * a fixed column order. Numeric columns go through int.Parse or float.Parse, text columns are kept
 * as they are, and the camp column is read as an int and then turned into a CampType through
 * EnumUtility.IntConvertToEnum.
 */
using GameFramework.DataTable;
using System.Collections.Generic;

namespace DeformedSteelSpider
{
    /// <summary>
    /// Boss表。
    /// </summary>
    public class DRBoss : IDataRow
    {
        /// <summary>
        /// 使用AvoidJIT函数避免Mono编译时对未使用泛型类型的移除
        /// </summary>
        private void AvoidJIT()
        {
            new Dictionary<int, DRBoss>();
        }
        /// <summary>
        /// Boss
        /// </summary>
        public int Id
        {
            get;
            private set;
        }
        /// <summary>
        /// 名字
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// 种类。
        /// </summary>
        public int TypeId
        {
            get;
            private set;
        }

        /// <summary>
        /// 阵营。
        /// </summary>
        public CampType Camp
        {
            get;
            private set;
        }

        /// <summary>
        /// 默认移动速度。
        /// </summary>
        public float MoveSpeed
        {
            get;
            private set;
        }

        /// <summary>
        /// 默认攻击力。
        /// </summary>
        public int AttackPower
        {
            get;
            private set;
        }

        /// <summary>
        /// 默认防御力。
        /// </summary>
        public int Defense
        {
            get;
            private set;
        }

        /// <summary>
        /// 最大生命值。
        /// </summary>
        public int MaxHp
        {
            get;
            private set;
        }

        /// <summary>
        /// 宽。
        /// </summary>
        public int RangeX
        {
            get;
            private set;
        }

        /// <summary>
        /// 高。
        /// </summary>
        public float RangeY
        {
            get;
            private set;
        }

        /// <summary>
        /// 长。
        /// </summary>
        public int RangeZ
        {
            get;
            private set;
        }
        /// <summary>
        /// 攻击CD时间。
        /// </summary>
        public float AttackCd
        {
            get;
            private set;
        }
        /// <summary>
        /// 敌方目标激活半径。
        /// </summary>
        public float ActiveRange
        {
            get;
            private set;
        }
        /// <summary>
        /// 攻击距离。
        /// </summary>
        public float AttackDistance
        {
            get;
            private set;
        }
        /// <summary>
        /// 追踪最小偏差量。
        /// </summary>
        public float PatrolMinDeviation
        {
            get;
            private set;
        }
        /// <summary>
        /// 可视的范围。
        /// </summary>
        public float ViewableRange
        {
            get;
            private set;
        }

        /// <summary>
        /// 技能类型。
        /// </summary>
        public int SkillType
        {
            get;
            private set;
        }

        /// <summary>
        /// 属性类型。
        /// </summary>
        public int StagePropertyType
        {
            get;
            private set;
        }
        /// <summary>
        /// 提示。
        /// </summary>
        public string Tooltip
        {
            // Unlike the other parsed properties, this setter is public, so other code can replace
            // the parsed text after loading.
            get;
            set;
        }
        /// <summary>
        /// 血条显示名称
        /// </summary>
        public string HeadName
        {
            get;
            private set;
        }
        /// <summary>
        /// Boss进入语音
        /// </summary>
        public int ToolTipSoundId
        {
            get;
            private set;
        }

        /// <summary>
        /// Not a column of the row: ParseDataRow never sets it, so it stays false until other code
        /// sets it.
        /// </summary>
        public bool IsNeedTooltip
        {
            get;
            set;
        }

        /// <summary>
        /// Column 0 is skipped, so Id comes from column 1 and ToolTipSoundId from column 21. A row
        /// therefore needs at least 22 columns, or the indexing throws IndexOutOfRangeException.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] strs = DataTableExtension.SplitDataRow(dataRowText);
            int index = 0;
            // Steps over column 0, which this class never reads.
            index++;
            // A non-numeric value in any numeric column throws FormatException here or below,
            // which stops parsing the whole row.
            Id = int.Parse(strs[index++]);
            Name = strs[index++];
            TypeId = int.Parse(strs[index++]);
            // The camp column is parsed as an int first and only then converted to the enum.
            Camp = EnumUtility.IntConvertToEnum<CampType>(int.Parse(strs[index++]));
            MoveSpeed = float.Parse(strs[index++]);
            AttackPower = int.Parse(strs[index++]);
            Defense = int.Parse(strs[index++]);
            MaxHp = int.Parse(strs[index++]);
            RangeX = int.Parse(strs[index++]);
            // RangeY is parsed as a float while RangeX and RangeZ are ints, so a fractional value
            // is accepted only in this column.
            RangeY = float.Parse(strs[index++]);
            RangeZ = int.Parse(strs[index++]);
            AttackCd = float.Parse(strs[index++]);
            ActiveRange = float.Parse(strs[index++]);
            AttackDistance = float.Parse(strs[index++]);
            PatrolMinDeviation = float.Parse(strs[index++]);
            ViewableRange = float.Parse(strs[index++]);
            SkillType = int.Parse(strs[index++]);
            this.StagePropertyType = int.Parse(strs[index++]);
            // Tooltip and HeadName take the raw column text with no conversion.
            Tooltip = strs[index++];
            HeadName = strs[index++];
            ToolTipSoundId = int.Parse(strs[index++]);
        }

    }
}
