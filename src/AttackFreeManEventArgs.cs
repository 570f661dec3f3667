/*
 * Event carrying one float, ReduceTimer, set through Fill; Clear leaves it untouched, so a reused
 * instance keeps its last value until Fill runs again.
 */
using UnityEngine;
using PublicComponentCenter;

namespace DeformedSteelSpider
{
    public class AttackFreeManEventArgs : GameFramework.Event.GameEventArgs
    {
        public static readonly int EventId = typeof(AttackFreeManEventArgs).GetHashCode();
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
        
        public float ReduceTimer { get; private set; }

        public void Fill( float reduceTimer)
        {
            ReduceTimer = reduceTimer;
        }
    }
}
