/*
 * Shared monster stats layered on targetable entity data; subclasses fill them in their
 * constructors from a table row, since every setter except IsNeedTooltip is protected.
 */
using GameFramework.DataTable;

namespace DeformedSteelSpider
{
    public abstract class AbsMonsterData:TargetableObjectData
    {
        /// <summary>
        /// Backing store for MaxHP, assigned directly by subclass constructors before they copy it
        /// into HP.
        /// </summary>
        protected int _maxHp;

        public override int MaxHP
        {
            get => _maxHp;
            set => _maxHp = value;
        }
        public string Name { get;protected set; }
        public float AttackCd { get;  protected set; }

        public float ActiveRange { get; protected set; }

        public float AttackDistance { get;protected set; }

        public float PatrolMinDeviation
        {
            get;
            protected set;
        }
        public float ViewableRange
        {
            get;
            protected set;
        }
        public string HeadName
        {
            get;
            protected set;
        }

        /// <summary>
        /// Publicly settable, unlike the other stats; among the constructors here only the boss one
        /// fills it.
        /// </summary>
        public bool IsNeedTooltip { get; set; }
        protected AbsMonsterData(int entityId, int typeId, CampType camp)
               : base(entityId, typeId, camp)
        {
        }
    }
}
