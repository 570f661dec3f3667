/*
 * Event carrying current and maximum hp and an hp fraction, all copied in by Fill.
 */
namespace DeformedSteelSpider
{
    public class PlayerHpChangeEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(PlayerHpChangeEventArgs).GetHashCode();
        public override void Clear()
        {
        }

        public override int Id
        {
            get
            {
                return EventId;
            }
        }

        public int MaxHp { get; private set; }
        public int CurrentHp { get; private set; }
        public float HpPercent { get; private set; }

        /// <summary>
        /// HpPercent is stored as passed and is not computed from currentHp and maxHp, so the
        /// caller must keep the three consistent.
        /// </summary>
        public void Fill(int currentHp, int maxHp, float hpPercent)
        {
            CurrentHp = currentHp;
            MaxHp = maxHp;
            HpPercent = hpPercent;
        }
    }
}
