/*
 * Describes one boss skill instance: its sound, type, duration and text from a skill row, plus
 * where it starts and an optional parent transform set after construction.
 */
using UnityEngine;
namespace DeformedSteelSpider
{
    public class BossSkillData : EntityData
    {
        /// <summary>
        /// Holds the row's EntityId, which is also passed to the base as the type id; it is not the
        /// runtime entity id given to the constructor.
        /// </summary>
        public int EntityId
        {
            get;
            private set;
        }
        public int SoundId
        {
            get;
            private set;
        }
        public BossSkillType BossSkillType
        {
            get;
            private set;
        }
        public float SkillTime
        {
            get;
            private set;
        }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description
        {
            get;
            private set;
        }
        public Vector3 StartPosition
        {
            get;
            private set;
        }
        public Transform  Parent
        {
            get;
            set;
        }
        public BossSkillData(int entityId, DRBossSkill bossSkill, Vector3 startPosition)
            : base(entityId, bossSkill.EntityId)
        {
            EntityId = bossSkill.EntityId;
            SoundId = bossSkill.SoundId;
            BossSkillType = bossSkill.BossSkillType;
            SkillTime = bossSkill.SkillTime;
            Description = bossSkill.Description;
            this.StartPosition= startPosition;
            // Starts unparented; callers may assign Parent afterwards.
            Parent = null;
        }
    }
}
