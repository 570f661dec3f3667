/*
 * Base data for anything with a camp, health and combat stats; the private fields are serialized
 * by Unity while properties expose them, and each subclass supplies MaxHP.
 */
using UnityEngine;

namespace DeformedSteelSpider
{
    [System.Serializable]
    public abstract class TargetableObjectData : EntityData
    {
        [UnityEngine.SerializeField]
        private int m_HP = 0;

        [UnityEngine.SerializeField]
        private CampType m_Camp;

        [UnityEngine.SerializeField]
        private float moveSpeed;
        [UnityEngine.SerializeField]
        private int _attackPower;
        [UnityEngine.SerializeField]
        private int _defense;

        protected TargetableObjectData(int entityId, int typeId, CampType camp)
            : base(entityId, typeId)
        {
            // HP starts at 0; subclasses assign it after setting their maximum.
            m_HP = 0;
            m_Camp = camp;
        }

        /// <summary>
        /// 获取阵营。
        /// </summary>
        public CampType Camp
        {
            get
            {
                return m_Camp;
            }
        }

        /// <summary>
        /// 获取或设置生命。
        /// </summary>
        public int HP
        {
            get
            {
                // Stored HP may be negative; reads clamp it, so -15 reads as 0.
                if (m_HP < 0)
                {
                    return 0;
                }

                return m_HP;
            }
            set
            {
                // No clamp on write, so HP above MaxHP is kept as is.
                m_HP = value;
            }
        }

        /// <summary>
        /// 获取生命比例。
        /// </summary>
        public float HPRatio
        {
            get
            {
                // Guards against division by zero when MaxHP is 0 or negative.
                if (MaxHP <= 0)
                {
                    return 0f;
                }

                // HP 30 of MaxHP 120 gives 0.25; negative HP counts as 0, and HP above MaxHP gives
                // a ratio above 1.
                return (float)HP / (float)MaxHP;
            }
        }
        public abstract int MaxHP { get; set; }
        public float MoveSpeed
        {
            get { return moveSpeed; }
            set { moveSpeed = value; }
        }
        public int AttackPower
        {
            get { return _attackPower; }
            set { _attackPower = value; }
        }

        public int Defense
        {
            get { return _defense; }
            set { _defense = value; }
        }
    }
}
