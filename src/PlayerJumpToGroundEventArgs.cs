/*
 * Event carrying whether the player is still jumping, set by Fill.
 */
namespace DeformedSteelSpider
{
    /// <summary>
    /// 跳跃落地
    /// </summary>
    public class PlayerJumpToGroundEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(PlayerJumpToGroundEventArgs).GetHashCode();
        /// <summary>
        /// Clear resets IsJump to false, so a pooled instance reads as not jumping until it is
        /// filled again.
        /// </summary>
        public override void Clear()
        {
            IsJump = false;
        }

        public override int Id
        {
            get
            {
                return EventId;
            }
        }

        public bool IsJump { get; private set; }

        public void Fill(bool isJump)
        {
            IsJump = isJump;
        }
    }
}
