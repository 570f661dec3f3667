namespace DeformedSteelSpider
{
    /// <summary>
    /// 道具属性类型，道具表中以整数存储。
    /// </summary>
    public enum StagePropertyType
    {
        None,

        /// <summary>
        /// 攻击增加300%
        /// </summary>
        AddAttackPowerPercent300,

        /// <summary>
        /// 防御增加300%
        /// </summary>
        AddDefensePercent300,

        /// <summary>
        /// 无视敌人防御
        /// </summary>
        IgnoreDefense,

        /// <summary>
        /// 敌人减速300%
        /// </summary>
        SlowDownMoveSpeedPercent300,
    }
}
