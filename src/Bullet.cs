/*
 * Moves a bullet along its own forward at 20 units per second and resolves hits by camp. Player
 * bullets damage only monsters tagged SkyMonster, warn when they strike other monsters, and stop
 * on buildings. Enemy bullets damage objects tagged Player and stop on buildings. Each handled hit
 * shows an impact effect and hides the bullet.
 */
using GameFramework;
using UnityEngine;

namespace DeformedSteelSpider
{
    public class Bullet : EffectEntityLogic
    {
        private float speed = 20f;
        private BulletData bulletData;

        private float timer = 0f;

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            bulletData = (BulletData)userData;
            CachedTransform.position = bulletData.Position;
            CachedTransform.rotation = bulletData.Rotation;
            // Survival time comes from the spawn data, not from a fixed value.
            SurvivalTime = bulletData.SurvivalTime;
        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
            // Space.Self moves the bullet along the rotation it was given in OnShow.
            CachedTransform.Translate(Vector3.forward * elapseSeconds * speed, Space.Self);
        }

        protected override void OnHide(object userData)
        {
            base.OnHide(userData);
        }

        private void OnTriggerEnter(Collider co)
        {
            if (bulletData.Camp == CampType.Player)
            {
                if (co.gameObject.layer == Constant.Layer.MonsterLayer)
                {
                    if (co.tag.Equals("SkyMonster"))
                    {
                        AIUtility.PlayerAttack(bulletData.Player, co.GetComponent<TargetableObject>());
                        ShowEffectAndHideSelf();
                    }
                    else
                    {
                        // The ground target takes no damage, but the bullet is still spent.
                        UiToolTipUtility.ShowTooltip(this, "战机状态中无法对陆地目标造成伤害,请变身后再进行攻击~", 5f);
                        ShowEffectAndHideSelf();
                    }
                }
                else if (co.gameObject.layer == Constant.Layer.BuildingLayer)
                {
                    ShowEffectAndHideSelf();
                }
            }
            else if (bulletData.Camp == CampType.Enemy)
            {
                // Enemy bullets find the player by tag, not by layer.
                if (co.tag != "Untagged" && co.tag == "Player")
                {
                    AIUtility.MonsterHitPlayer(bulletData.Monster, co.GetComponent<TargetableObject>());
                    ShowEffectAndHideSelf();
                }
                else if (co.gameObject.layer == Constant.Layer.BuildingLayer)
                {
                    ShowEffectAndHideSelf();
                }
            }
        }

        private void ShowEffectAndHideSelf()
        {
            // The effect spawns at the bullet's current position before the bullet is hidden.
            AIUtility.ShowHitEffect(CachedTransform.position);
            HideEntitySafe();
        }
    }
}
