namespace DeformedSteelSpider
{
    /// <summary>
    /// 伤害附带的力的类型。
    /// </summary>
    public enum DamageForceType
    {
        None,

        /// <summary>
        /// 击退
        /// </summary>
        Back,

        /// <summary>
        /// 击飞
        /// </summary>
        HitTheFly,
    }
}
