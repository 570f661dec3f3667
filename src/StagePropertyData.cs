/*
 * Holds one prop's settings copied from a DRStageProperty row: the row's TypeId goes to the
 * EntityData base along with the entity id, while move speed, effect id and property type are set
 * only in the constructor and are read-only to other classes.
 */
namespace DeformedSteelSpider
{
    /// <summary>
    /// 道具数据，由道具表的一行生成。
    /// </summary>
    public class StagePropertyData : EntityData
    {
        public float MoveSpeed
        {
            get;
            private set;
        }

        /// <summary>
        /// 拾取时在玩家身上显示的特效，Boss技能表的行编号。
        /// </summary>
        public int EffectId
        {
            get;
            private set;
        }

        public StagePropertyType StagePropertyType
        {
            get;
            private set;
        }

        public StagePropertyData(int entityId, DRStageProperty stageProperty)
            : base(entityId, stageProperty.TypeId)
        {
            MoveSpeed = stageProperty.MoveSpeed;
            EffectId = stageProperty.EffectId;
            StagePropertyType = stageProperty.StagePropertyType;
        }
    }
}
