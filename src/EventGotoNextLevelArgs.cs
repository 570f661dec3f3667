/*
 * Event for going to the next level; it carries no data, and its id is the type's hash code.
 */
using GameFramework.Event;

namespace DeformedSteelSpider
{
    public class EventGotoNextLevelArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(EventGotoNextLevelArgs).GetHashCode();
        
        public override void Clear()
        {
        }

        public override int Id => EventId;
    }
}
