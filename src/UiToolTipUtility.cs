/*
 * Sends tooltip text and its display time as a pooled ShowTooltipEventArgs through the event
 * component.
 */
using GameFramework;

namespace DeformedSteelSpider
{
    public static class UiToolTipUtility
    {
        /// <summary>
        /// 显示提示框：发出ShowTooltipEventArgs，由游戏界面显示。
        /// </summary>
        public static void ShowTooltip(object sender, string tooltip, float activeTime = 3f)
        {
            // Game Framework's event manager releases fired args back to the pool after dispatch.
            ShowTooltipEventArgs ne = ReferencePool.Acquire<ShowTooltipEventArgs>();
            ne.Fill(tooltip, activeTime);
            GameEntry.Event.Fire(sender, ne);
        }
    }
}
