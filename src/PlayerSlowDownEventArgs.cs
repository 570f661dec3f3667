/*
 * Payload-free event; every instance reports one Id, derived from its type's hash code, and Clear
 * has nothing to reset.
 */
namespace DeformedSteelSpider
{
    public class PlayerSlowDownEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(PlayerSlowDownEventArgs).GetHashCode();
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
    }
}
