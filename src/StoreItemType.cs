/// <summary>
/// 商店物品类型。放在全局命名空间，命名空间外的PlayerDressingInfo也要用到。
/// </summary>
public enum StoreItemType
{
    None,

    /// <summary>
    /// 服饰
    /// </summary>
    Finery,
}
