/*
 * Bullet entity data whose public camp, monster and player fields the caller fills; SurvivalTime
 * starts at 3.
 */
namespace DeformedSteelSpider
{
    public class BulletData : EntityData
    {
        public float SurvivalTime;
        public CampType Camp;
        public TargetableObject Monster;
        public Player Player;

        public BulletData(int entityId, int typeId)
            : base(entityId, typeId)
        {
            SurvivalTime = 3;
        }

    }
}
