/*
 * Lists the publishing platforms a build can target.
 */
namespace DeformedSteelSpider
{
    /// <summary>
    /// 发布平台。
    /// </summary>
    public enum PlatformType
    {
        Oppo,
        Vivo,
        HuaWei,
        Honor,
    }
}
