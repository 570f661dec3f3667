/*
 * Event carrying one flag, IsLeaveCurrentProcedure, set by Fill; Clear does not reset it, so a
 * reused instance keeps the last value until it is filled again.
 */
namespace DeformedSteelSpider
{
    public class GoOnGameEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(GoOnGameEventArgs).GetHashCode();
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
