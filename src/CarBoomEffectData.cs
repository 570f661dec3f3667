/*
 * Explosion effect entity data; SurvivalTime starts at 3 and Monster stays null until assigned.
 */
namespace DeformedSteelSpider
{
    public class CarBoomEffectData : EntityData
    {
        public float SurvivalTime;
        public TargetableObject Monster;

        public CarBoomEffectData(int entityId, int typeId)
            : base(entityId, typeId)
        {
            SurvivalTime = 3;
        }
    }
}
