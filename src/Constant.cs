/*
 * Fixed Unity layer numbers for entity prefabs; code turns them into masks by shifting, so
 * BuildingLayer 10 becomes 1 << 10 = 1024 in MonsterBase.HitCollider.
 */
namespace DeformedSteelSpider
{
    /// <summary>
    /// 常量。
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// 层。实体预制体上的 layer 用这些编号。
        /// </summary>
        public static class Layer
        {
            public const int WaterPoolLayer = 4;
            public const int PlayerLayer = 8;
            public const int MonsterLayer = 9;
            public const int BuildingLayer = 10;
            public const int FreeManLayer = 11;
            public const int MapLayer = 12;
            public const int GlobalProjectorLayer = 13;
        }
    }
}
