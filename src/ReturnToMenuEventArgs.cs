/*
 * Payload-free event; its Id is derived from the type's hash code, and Clear has nothing to reset.
 */
namespace DeformedSteelSpider
{
    /// <summary>
    /// 点击回到主菜单按钮时派发的事件
    /// </summary>
    public class ReturnToMenuEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(ReturnToMenuEventArgs).GetHashCode();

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
