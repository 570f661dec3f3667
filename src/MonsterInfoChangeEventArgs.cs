/*
 * Event describing a monster's display info: its name, its health as both a fraction and
 * preformatted text, and a head name, all copied in by Fill.
 */
namespace DeformedSteelSpider
{
    public class MonsterInfoChangeEventArgs : GameFramework.Event.GameEventArgs
    {        
        public static readonly int EventId = typeof(MonsterInfoChangeEventArgs).GetHashCode();
        public string MonsterName;
        public float HpPercent;
        public string HpString;
        public string HeadName;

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

        /// <summary>
        /// Values are stored exactly as given; HpPercent and HpString are not derived from each
        /// other here.
        /// </summary>
        public void Fill(string monsterName, float hpPercent, string hpString, string headName)
        {
            MonsterName = monsterName;

            HpPercent = hpPercent;
            HpString = hpString;

            HeadName = headName;
        }
    }
}
