/*
 * Event carrying whether the player is flying, plus a fly index.
 */
namespace DeformedSteelSpider
{
    /// <summary>
    /// 飞行落地
    /// </summary>
    public class PlayerFlyingToGroundEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(PlayerFlyingToGroundEventArgs).GetHashCode();
        /// <summary>
        /// Clear resets only IsFly to false; FlyIndex keeps its last value until Fill sets it
        /// again.
        /// </summary>
        public override void Clear()
        {
            IsFly = false;
        }

        public override int Id
        {
            get
            {
                return EventId;
            }
        }

        public bool IsFly { get; private set; }
        public int FlyIndex { get; private set; }

        public void Fill(bool isFly, int flyIndex)
        {
            IsFly = isFly;
            FlyIndex = flyIndex;
        }
    }
}
