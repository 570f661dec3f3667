/*
 * Event with no payload; its id is the type's hash code, and Clear is empty because there are no
 * fields to reset.
 */
using GameFramework.Event;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 生存模式解锁（解锁视频看完后由NativeMsgReceiver发出）
    /// </summary>
    public class EventUnlockSurvivalGameArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(EventUnlockSurvivalGameArgs).GetHashCode();

        public override int Id
        {
            get
            {
                return EventId;
            }
        }

        public override void Clear()
        {
        }
    }
}
