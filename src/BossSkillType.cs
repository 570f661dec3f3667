namespace DeformedSteelSpider
{
    /// <summary>
    /// Boss技能类型，Boss技能表中以整数存储。
    /// </summary>
    public enum BossSkillType
    {
        /// <summary>
        /// 攻击力增加50%
        /// </summary>
        AttackPowerAddPercent50,

        /// <summary>
        /// 防御力翻倍
        /// </summary>
        Defense,

        /// <summary>
        /// 生命值增加150%
        /// </summary>
        HpAddPercent150,

        /// <summary>
        /// 移动速度提升
        /// </summary>
        SpeedPercent120,
    }
}
