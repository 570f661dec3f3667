namespace DeformedSteelSpider
{
    /// <summary>
    /// 小地图相机。子物体"MiniMap"上的bl_MiniMap由GameBase绑定玩家为目标，跟随由它完成。
    /// </summary>
    public class MapCamera : Entity
    {
    }
}
