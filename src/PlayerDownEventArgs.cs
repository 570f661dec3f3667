/*
 * Payload-free event; every instance reports one Id, derived from its type's hash code, and Clear
 * has nothing to reset.
 */
namespace DeformedSteelSpider
{
    public class PlayerDownEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(PlayerDownEventArgs).GetHashCode();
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
