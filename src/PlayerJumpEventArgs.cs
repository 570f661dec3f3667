/*
 * Payload-free jump event; every instance reports the same Id, taken from the type's hash code,
 * and Clear has nothing to reset.
 */
namespace DeformedSteelSpider
{
    /// <summary>
    /// 跳跃
    /// </summary>
    public class PlayerJumpEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(PlayerJumpEventArgs).GetHashCode();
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
