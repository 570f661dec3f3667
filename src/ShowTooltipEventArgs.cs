/*
 * Event carrying tooltip text and how long the tooltip stays active.
 */
namespace DeformedSteelSpider
{
    /// <summary>
    /// 显示提示框事件
    /// </summary>
    public class ShowTooltipEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(ShowTooltipEventArgs).GetHashCode();
        /// <summary>
        /// 提示文本
        /// </summary>
        public string Tooltip;
        /// <summary>
        /// 提示框激活时间
        /// </summary>
        public float ActiveTime;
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

        /// <summary>
        /// ActiveTime defaults to 3 when it is not given; Clear keeps both fields, so each use
        /// should go through Fill.
        /// </summary>
        public void Fill(string tooltip, float activeTime = 3f)
        {
            Tooltip = tooltip;
            ActiveTime = activeTime;
        }
    }
}
