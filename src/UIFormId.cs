namespace DeformedSteelSpider
{
    /// <summary>
    /// 界面编号。成员名即界面资源名，如 MenuForm -> UI/UIForms/MenuForm.prefab。
    /// </summary>
    public enum UIFormId
    {
        /// <summary>
        /// 主菜单
        /// </summary>
        MenuForm,

        /// <summary>
        /// 选关
        /// </summary>
        LevelForm,

        /// <summary>
        /// 商店
        /// </summary>
        StoreForm,

        /// <summary>
        /// 提示框
        /// </summary>
        TipsForm,

        /// <summary>
        /// 小提示框
        /// </summary>
        TipsSmallForm,

        /// <summary>
        /// 游戏中界面
        /// </summary>
        GameForm,
    }
}
