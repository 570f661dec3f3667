/*
 * Builds boss entity data from a boss table row: copies combat stats, skill, tooltip and
 * stage-property settings, then places the boss at a random spot within the row's bounds.
 */
using UnityEngine;

namespace DeformedSteelSpider
{
    public class BossData : AbsMonsterData
    {
        /// <summary>
        /// Copied from the row's SkillType column.
        /// </summary>
        public int SkillId
        {
            get;private set;
        }

        public int ToolTipSoundId
        {
            get;
            set;
        }
        public string Tooltip
        {
            get;
            set;
        }
        public int StagePropertyType
        {
            get;private set;

        }
        public BossData(int entityId, DRBoss monsterInfo)
           : base(entityId, monsterInfo.TypeId, monsterInfo.Camp)
        {
            // _maxHp is assigned first because HP reads it on the next line; swapping them would
            // start the boss at 0 HP.
            _maxHp = monsterInfo.MaxHp;
            HP = _maxHp;
            Name = monsterInfo.Name;
            MoveSpeed = monsterInfo.MoveSpeed;
            AttackPower = monsterInfo.AttackPower;
            Defense = monsterInfo.Defense;
            AttackCd = monsterInfo.AttackCd;
            ActiveRange = monsterInfo.ActiveRange;
            AttackDistance = monsterInfo.AttackDistance;
            PatrolMinDeviation = monsterInfo.PatrolMinDeviation;
            ViewableRange = monsterInfo.ViewableRange;
            SkillId = monsterInfo.SkillType;
            HeadName = monsterInfo.HeadName;
            // X and Z are drawn between minus and plus the row's range; Y is the row's fixed
            // height.
            Position = new Vector3(Random.Range(-monsterInfo.RangeX, monsterInfo.RangeX), monsterInfo.RangeY, Random.Range(-monsterInfo.RangeZ, monsterInfo.RangeZ));
            ToolTipSoundId = monsterInfo.ToolTipSoundId;
            Tooltip=monsterInfo.Tooltip;
            StagePropertyType = monsterInfo.StagePropertyType;
            IsNeedTooltip = monsterInfo.IsNeedTooltip;
        }
    }
}
