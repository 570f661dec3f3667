/*
 * Hides an effect entity once it has been visible for SurvivalTime seconds, restarting the count
 * each time it is shown.
 */
using GameFramework;

namespace DeformedSteelSpider
{
    public class EffectEntityLogic : NormalEntityLogic
    {
        protected float lifeTimer = 0;
        protected float SurvivalTime;

        protected bool isHide = false;

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            lifeTimer = 0;
            isHide = false;
        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
            if (!isHide)
            {
                // The check runs before time is added, so with SurvivalTime 1 and 0.4-second
                // frames the timer reads 0, 0.4, 0.8, 1.2 and hiding happens on the fourth update.
                if (lifeTimer >= SurvivalTime)
                {
                    // The flag stops later updates from hiding the entity again.
                    isHide = true;
                    HideEntitySafe();
                    return;
                }
                lifeTimer += elapseSeconds;
            }
        }
    }
}
