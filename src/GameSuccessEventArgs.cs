/*
 * Payload-free event that SimpleGame fires once the counted enemies are gone after the opening
 * grace period.
 */
namespace DeformedSteelSpider
{
    public class GameSuccessEventArgs: GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(GameSuccessEventArgs).GetHashCode();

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
