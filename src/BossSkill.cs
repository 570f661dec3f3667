/*
 * Shows a boss skill effect that starts at the given position, follows its parent transform for
 * SkillTime seconds and then hides itself.
 */
using UnityEngine;
namespace DeformedSteelSpider
{
    public class BossSkill : NormalEntityLogic
    {
        private BossSkillData skillData;
        private float _lifeTime = 0;

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            skillData = (BossSkillData)userData;
            CachedTransform.position = skillData.StartPosition;

            _lifeTime = 0f;
        }

        protected override void OnHide(object userData)
        {
            base.OnHide(userData);
            skillData = null;
        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
            // _lifeTime grows by frame time until it reaches SkillTime. On the next frame the
            // counter resets and the entity hides.
            if (_lifeTime < skillData.SkillTime)
            {
                _lifeTime += elapseSeconds;
                if (skillData.Parent != null)
                {
                    CachedTransform.position = skillData.Parent.position;
                }
            }
            else
            {
                _lifeTime = 0f;
                HideEntitySafe();
            }
        }
    }
}
