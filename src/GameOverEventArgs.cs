/*
 * Payload-free event marking a lost level; SimpleGame fires it when time runs out, and GameBase
 * sets GameOver when it receives it.
 */
namespace DeformedSteelSpider
{
    public class GameOverEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(GameOverEventArgs).GetHashCode();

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
