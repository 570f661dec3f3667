/*
 * Event asking for a tooltip form with the given text and an optional button callback.
 */
using PublicComponentCenter;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DeformedSteelSpider
{
    public class OpenTooltipFormEvent :GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(OpenTooltipFormEvent).GetHashCode();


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

        public string TooltipString { get; private set; }
        public UnityAction OnButtonCallback { get; private set; }
        
        /// <summary>
        /// The callback defaults to null, and Clear does not reset either property, so a pooled
        /// instance keeps its previous text and callback until Fill runs again.
        /// </summary>
        public void Fill( string tooltipString,UnityAction onButtonCallback = null)
        {
            TooltipString = tooltipString;
            OnButtonCallback = onButtonCallback;
        }

    }
}
