/*
 * Payload-free event; every instance reports the same Id, taken from the class's hash code, and
 * Clear has no state to reset.
 */
using GameFramework;
using PublicComponentCenter;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 空投物资
    /// </summary>
    public class AirDropEventArgs : GameFramework.Event.GameEventArgs, IReference
    {
        public static readonly int EventId = typeof(AirDropEventArgs).GetHashCode();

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
