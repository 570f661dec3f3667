/*
 * Effect entity data whose type id is the effect row's Id and whose lifetime comes from that row.
 */
using UnityEngine;

namespace DeformedSteelSpider
{
    public class EffectData : EntityData
    {
        public float SurvivalTime
        {
            get;
            private set;
        }

        public EffectData(int entityId, DREffect effect)
            : base(entityId, effect.Id)
        {
            SurvivalTime = effect.SurvivalTime;
        }

    }
}
