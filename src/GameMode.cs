namespace DeformedSteelSpider
{
    /// <summary>
    /// 游戏模式，存于数据节点"GameMode"。
    /// </summary>
    public enum GameMode
    {
        /// <summary>
        /// 闯关模式
        /// </summary>
        Simple,

        /// <summary>
        /// 生存模式
        /// </summary>
        Survival,
    }
}
