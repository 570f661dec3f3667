/*
 * Holds one boss-skill row. ParseDataRow reads it from the split row text by column position and
 * skips columns 0 and 2, which no property takes.
 */
using GameFramework.DataTable;

namespace DeformedSteelSpider
{
    /// <summary>
    /// Boss技能表。
    /// </summary>
    public class DRBossSkill : IDataRow
    {
        /// <summary>
        /// Boss技能编号。
        /// </summary>
        public int Id
        {
            get;
            private set;
        }

        /// <summary>
        /// 实体Id编号。
        /// </summary>
        public int EntityId
        {
            get;
            private set;
        }

        /// <summary>
        /// 语音编号。
        /// </summary>
        public int SoundId
        {
            get;
            private set;
        }
        /// <summary>
        /// Boss技能类型
        /// </summary>
        public BossSkillType BossSkillType
        {
            get;
            private set;
        }
        /// <summary>
        /// 技能显示时间
        /// </summary>
        public float SkillTime
        {
            get;
            private set;
        }

        /// <summary>
        /// 技能描述
        /// </summary>
        public string Description
        {
            get;
            private set;
        }

        /// <summary>
        /// Uses columns 1 and 3 to 7, so a row needs at least 8 columns. A non-numeric value in a
        /// numeric column throws FormatException.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] strs = DataTableExtension.SplitDataRow(dataRowText);
            int index = 0;
            index++;
            Id = int.Parse(strs[index++]);
            // Column 2 is stepped over, so EntityId is read from column 3.
            index++;
            EntityId = int.Parse(strs[index++]);
            SoundId = int.Parse(strs[index++]);
            // The skill type column is parsed as an int and then converted to BossSkillType by
            // EnumUtility.IntConvertToEnum.
            this.BossSkillType = EnumUtility.IntConvertToEnum<BossSkillType>(int.Parse(strs[index++]));
            SkillTime = float.Parse(strs[index++]);
            Description = strs[index++];
        }
    }
}
