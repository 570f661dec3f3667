/*
 * Serves as the base for entities that can be hit and killed. It keeps the targetable data passed
 * to OnShow and treats HP at or below zero as dead. ApplyDamage routes to the overridable
 * OnApplyDamage, with an optional knock-down. When OnDead runs for an enemy, it starts a coroutine
 * that waits and blinks the renderers for about two seconds, unless the subclass turns flicker
 * off. The coroutine then lowers the shared EnemyCount, awards coins with a tooltip and hides the
 * entity.
 */
using DG;
using DG.Tweening;
using GameFramework;
using System;
using System.Collections;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 可被击中实体逻辑
    /// </summary>
    public abstract class TargetableObject : Entity
    {
        [SerializeField] TargetableObjectData m_TargetableObjectData;

        private GameMode gameMode;

        public bool IsDead
        {
            get { return (m_TargetableObjectData.HP <= 0); }
        }

        /// <summary>
        /// 是否闪烁
        /// </summary>
        public virtual bool IsFlicker => false;

        public abstract ImpactData GetImpactData();

        public virtual void OnApplyDamage(Entity attacker, int damageHp, bool isPlayAnimation)
        {

        }

        public virtual void ApplyDamage(Entity attacker, int damageHp,
            DamageForceType forceType = DamageForceType.None, float force = 0f)
        {
            // Each hit shakes the main camera for one second, then sets its local position back to
            // zero.
            Camera.main.transform.DOShakePosition(1, new Vector3(0.06f, 0.06f, 0)).OnComplete(() =>
            {
                Camera.main.transform.localPosition = Vector3.zero;
            });
            // Back and HitTheFly both apply the damage and then knock down with the given force.
            // Every branch passes false for isPlayAnimation.
            switch (forceType)
            {
                case DamageForceType.Back:
                    OnApplyDamage(attacker, damageHp, false);
                    KnockDown(force);
                    break;
                case DamageForceType.HitTheFly:
                    OnApplyDamage(attacker, damageHp, false);
                    KnockDown(force);
                    break;
                default:
                    OnApplyDamage(attacker, damageHp, false);
                    break;
            }
        }

        protected virtual void OnDead(Entity attacker)
        {
            if (m_TargetableObjectData.Camp == CampType.Enemy)
            {
                StartCoroutine(HideEntityDelay());
            }
        }

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            // An argument that is not TargetableObjectData gives null here, which is logged below.
            m_TargetableObjectData = userData as TargetableObjectData;
            try
            {
                // If reading the node throws, the warning is logged and gameMode keeps its
                // previous value.
                gameMode = (GameMode)GameEntry.DataNode.GetData<VarInt>("GameMode").Value;
            }
            catch (Exception e)
            {
                Log.Warning("Can not get GameMode:{0}", e.Message);
            }
            if (m_TargetableObjectData == null)
            {
                Log.Error("Targetable object data is invalid.");
                return;
            }
        }

        public void HideEntitySafe()
        {
            if (GameEntry.Entity.HasEntity(Id))
            {
                GameEntry.Entity.HideEntity(this);
            }
        }

        public virtual void ForceBack(float force, Vector3 center, float radius)
        {
        }

        /// <summary>
        /// 击飞效果
        /// </summary>
        public virtual void KnockDown(float force)
        {
            // The sequence is started by name so that StopCoroutine by name can cancel a running
            // one before restarting it.
            StopCoroutine("KnockDownSequence");
            StartCoroutine("KnockDownSequence", force);
        }

        public virtual IEnumerator KnockDownSequence(float force)
        {
            yield return null;
        }

        IEnumerator HideEntityDelay()
        {
            // The 2 is the wait in seconds before the blink starts.
            yield return StartCoroutine(FlickerCoroutine(2f));
        }

        public IEnumerator FlickerCoroutine(float delayBeforeStart)
        {
            if (IsFlicker == false)
            {
                // Subclasses with IsFlicker true, such as Aircraft, skip the wait and the blink
                // and go straight to counting and rewards.
                yield return new WaitForSeconds(delayBeforeStart);
                var CharRenderers = GetComponentsInChildren<Renderer>();
                if (CharRenderers.Length > 0)
                {
                    float t = 0;
                    while (t < 1)
                    {
                        // Blink frequency rises from 15 to 35 as t goes from 0 to 1, and renderers
                        // show only while the sine is positive.
                        float f = Mathf.Lerp(15f, 35f, MathUtilities.Coserp(0, 1, t));
                        float value = Mathf.Sin(Time.time * f);
                        foreach (var renderer in CharRenderers)
                        {
                            renderer.enabled = value > 0f;
                        }
                        // t grows by half the frame time, so the blink lasts about 2 seconds
                        // before all renderers are turned off.
                        t += (Time.deltaTime / 2f);
                        yield return null;
                    }
                    foreach (var renderer in CharRenderers)
                    {
                        renderer.enabled = false;
                    }
                }
            }
            // The shared EnemyCount is read and stored minus one. Outside Survival, the tooltip
            // shows that reduced count.
            int enemyCount = (int)GameEntry.DataNode.GetOrAddNode("EnemyCount").GetData<VarInt>();
            GameEntry.DataNode.GetOrAddNode("EnemyCount").SetData<VarInt>(enemyCount - 1);
            if (m_TargetableObjectData.Camp == CampType.Enemy)
            {
                var boss = this as Boss;
                // Bosses pay 50 coins and other enemies pay 10.
                int coinNum = 10;
                if (boss)
                {
                    coinNum = 50;
                }
                if (gameMode != GameMode.Survival)
                {
                    UiToolTipUtility.ShowTooltip(this, "恭喜您成功消灭一个敌人！\r\n获得金币：" + coinNum + "\r\n当前剩余敌人数量：" + (enemyCount - 1), 5f);
                }
                else
                {
                    UiToolTipUtility.ShowTooltip(this, "恭喜您成功消灭一个敌人！\r\n获得金币：" + coinNum, 5f);
                }
                GameEntry.Coin.AddCoin(coinNum);
            }
            HideEntitySafe();
        }
    }
}
