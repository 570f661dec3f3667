/*
 * Places an explosion effect at the position and rotation from its spawn data and takes its
 * lifetime from the same data.
 */
using GameFramework.Entity;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    public class CarBoomEffect : EffectEntityLogic
    {
        private CarBoomEffectData bulletData;

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            bulletData = (CarBoomEffectData)userData;
            CachedTransform.position = bulletData.Position;
            CachedTransform.rotation = bulletData.Rotation;
            SurvivalTime = bulletData.SurvivalTime;
        }
    }
}
