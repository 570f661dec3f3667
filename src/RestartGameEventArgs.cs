/*
 * Event carrying the IsLeaveCurrentProcedure flag set by Fill; Clear does not reset it, so a
 * reused instance keeps the previous flag until Fill is called again.
 */
using GameFramework;
using PublicComponentCenter;

namespace DeformedSteelSpider
{
    public class RestartGameEventArgs : GameFramework.Event.GameEventArgs, IReference
    {
        public static readonly int EventId = typeof(RestartGameEventArgs).GetHashCode();
        public bool IsLeaveCurrentProcedure;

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

        public void Fill(bool isLeaveCurrentProcedure)
        {
            IsLeaveCurrentProcedure = isLeaveCurrentProcedure;
        }
    }
}
