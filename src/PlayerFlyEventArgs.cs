/*
 * Event carrying a FlyIndex set through Fill; its Id comes from the type's hash code, and Clear
 * leaves the index as it was.
 */
namespace DeformedSteelSpider
{
    public class PlayerFlyEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(PlayerFlyEventArgs).GetHashCode();

        public int FlyIndex;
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

        public void Fill(int flyIndex)
        {
            FlyIndex = flyIndex;
        }
    }
}
