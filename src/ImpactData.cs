/*
 * Immutable snapshot of camp, HP, attack and defense taken at one moment;
 * MonsterBase.GetImpactData builds it from the monster's current data. Because it is a struct of
 * readonly fields, later HP changes on the entity do not alter a snapshot already taken.
 */
namespace DeformedSteelSpider
{
    /// <summary>
    /// 一次碰撞或攻击时双方的数值快照。
    /// </summary>
    public struct ImpactData
    {
        private readonly CampType m_Camp;
        private readonly int m_HP;
        private readonly int m_Attack;
        private readonly int m_Defense;

        public ImpactData(CampType camp, int hp, int attack, int defense)
        {
            m_Camp = camp;
            m_HP = hp;
            m_Attack = attack;
            m_Defense = defense;
        }

        public CampType Camp
        {
            get
            {
                return m_Camp;
            }
        }

        public int HP
        {
            get
            {
                return m_HP;
            }
        }

        public int Attack
        {
            get
            {
                return m_Attack;
            }
        }

        public int Defense
        {
            get
            {
                return m_Defense;
            }
        }
    }
}
