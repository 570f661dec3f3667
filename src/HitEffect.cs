/*
 * Shows a hit effect at the position given in its data, for the survival time that data sets.
 */
using GameFramework;
using GameFramework.Entity;

namespace DeformedSteelSpider
{
    public class HitEffect : EffectEntityLogic
    {
        private EffectData effectData;

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            effectData = (EffectData)userData;
            // Without data, a warning is logged and the effect keeps its default survival time and
            // position.
            if (effectData != null)
            {
                SurvivalTime = effectData.SurvivalTime;
                CachedTransform.position = effectData.Position;
            }
            else
            {
                Log.Warning("特效数据不存在.");
            }
        }

        protected override void OnHide(object userData)
        {
            base.OnHide(userData);
        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
        }
    }
}
