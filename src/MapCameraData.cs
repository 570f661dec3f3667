/*
 * Minimap camera entity data; adds nothing to EntityData beyond passing both ids up.
 */
namespace DeformedSteelSpider
{
    /// <summary>
    /// 小地图相机数据。
    /// </summary>
    public class MapCameraData : EntityData
    {
        public MapCameraData(int entityId, int typeId)
            : base(entityId, typeId)
        {
        }
    }
}
