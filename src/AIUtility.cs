/*
 * Works out how two camps relate and applies combat damage and effects between entities. Camp
 * relations come from a fixed table of unordered camp pairs built in the static constructor.
 * GetRelation reads that table, and GetCamps caches every camp that matches a given camp and
 * relation. Player attacks either take one explicit target or gather colliders in a sphere ahead
 * of the player, and each target goes through the same defense check. Monster hits use half the
 * defense difference. The remaining helpers spawn a hit effect, fire an event, or scale a raw
 * speed into movement, animation, rotation and acceleration figures.
 */
using System.Collections.Generic;
using GameFramework.Event;
using UnityEngine;

namespace DeformedSteelSpider
{
    public static class AIUtility
    {
        /// <summary>
        /// Key for the relation table. It holds two camps and relies on default struct equality and
        /// hashing over both fields.
        /// </summary>
        private struct CampPair
        {
            private readonly CampType m_First;
            private readonly CampType m_Second;

            public CampPair(CampType first, CampType second)
            {
                m_First = first;
                m_Second = second;
            }

            public CampType First
            {
                get { return m_First; }
            }

            public CampType Second
            {
                get { return m_Second; }
            }
        }

        /// <summary>
        /// GetRelation looks up each pair with its lower enum value first, so an entry is found
        /// only when it was stored in that order.
        /// </summary>
        private static readonly Dictionary<CampPair, RelationType> s_CampPairToRelation =
            new Dictionary<CampPair, RelationType>();

        /// <summary>
        /// GetCamps fills this cache lazily and it is never emptied. The arrays it returns are
        /// shared by every caller that asks with the same key.
        /// </summary>
        private static readonly Dictionary<KeyValuePair<CampType, RelationType>, CampType[]>
            s_CampAndRelationToCamps =
                new Dictionary<KeyValuePair<CampType, RelationType>, CampType[]>();

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so listing the same pair twice here would make
        /// the type fail to initialize.
        /// </summary>
        static AIUtility()
        {
            s_CampPairToRelation.Add(new CampPair(CampType.Player, CampType.Player), RelationType.Friendly);
            s_CampPairToRelation.Add(new CampPair(CampType.Player, CampType.Enemy), RelationType.Hostile);
            s_CampPairToRelation.Add(new CampPair(CampType.Player, CampType.Neutral), RelationType.Neutral);
            s_CampPairToRelation.Add(new CampPair(CampType.Player, CampType.Player2), RelationType.Hostile);
            s_CampPairToRelation.Add(new CampPair(CampType.Player, CampType.Enemy2), RelationType.Hostile);
            s_CampPairToRelation.Add(new CampPair(CampType.Player, CampType.Neutral2), RelationType.Neutral);
            s_CampPairToRelation.Add(new CampPair(CampType.Enemy, CampType.Enemy), RelationType.Friendly);
            s_CampPairToRelation.Add(new CampPair(CampType.Enemy, CampType.Neutral), RelationType.Neutral);
            s_CampPairToRelation.Add(new CampPair(CampType.Enemy, CampType.Player2), RelationType.Hostile);
            s_CampPairToRelation.Add(new CampPair(CampType.Enemy, CampType.Enemy2), RelationType.Hostile);
            s_CampPairToRelation.Add(new CampPair(CampType.Enemy, CampType.Neutral2), RelationType.Neutral);
            s_CampPairToRelation.Add(new CampPair(CampType.Neutral, CampType.Neutral), RelationType.Neutral);
            s_CampPairToRelation.Add(new CampPair(CampType.Neutral, CampType.Player2), RelationType.Neutral);
            s_CampPairToRelation.Add(new CampPair(CampType.Neutral, CampType.Enemy2), RelationType.Neutral);
            s_CampPairToRelation.Add(new CampPair(CampType.Neutral, CampType.Neutral2), RelationType.Hostile);
            s_CampPairToRelation.Add(new CampPair(CampType.Player2, CampType.Player2), RelationType.Friendly);
            s_CampPairToRelation.Add(new CampPair(CampType.Player2, CampType.Enemy2), RelationType.Hostile);
            s_CampPairToRelation.Add(new CampPair(CampType.Player2, CampType.Neutral2), RelationType.Neutral);
            s_CampPairToRelation.Add(new CampPair(CampType.Enemy2, CampType.Enemy2), RelationType.Friendly);
            s_CampPairToRelation.Add(new CampPair(CampType.Enemy2, CampType.Neutral2), RelationType.Neutral);
            s_CampPairToRelation.Add(new CampPair(CampType.Neutral2, CampType.Neutral2), RelationType.Neutral);
        }

        /// <summary>
        /// Orders the two camps by enum value, so GetRelation(a, b) and GetRelation(b, a) read the
        /// same entry. A pair that is not in the table logs a warning and returns Unknown.
        /// </summary>
        public static RelationType GetRelation(CampType first, CampType second)
        {
            if (first > second)
            {
                CampType temp = first;
                first = second;
                second = temp;
            }

            if (s_CampPairToRelation.TryGetValue(new CampPair(first, second), out var relation))
            {
                return relation;
            }

            GameFramework.Log.Warning("Unknown relation between '{0}' and '{1}'.", first.ToString(),
                second.ToString());
            return RelationType.Unknown;
        }

        /// <summary>
        /// Returns every CampType whose relation to camp equals relation, for example all camps
        /// hostile to Player. The first call for a key scans the whole enum through GetRelation,
        /// which logs for any unlisted pair; later calls return the cached array.
        /// </summary>
        public static CampType[] GetCamps(CampType camp, RelationType relation)
        {
            var pair = new KeyValuePair<CampType, RelationType>(camp, relation);
            CampType[] camps = null;
            if (s_CampAndRelationToCamps.TryGetValue(pair, out camps))
            {
                return camps;
            }

            List<CampType> campTypes = new List<CampType>();
            var values = System.Enum.GetValues(typeof(CampType));
            for (int i = 0; i < values.Length; i++)
            {
                var targetCamp = (CampType) values.GetValue(i);
                if (GetRelation(camp, targetCamp) == relation)
                {
                    campTypes.Add(targetCamp);
                }
            }

            camps = campTypes.ToArray();

            // Uses indexer assignment rather than Add, so writing a key that is already present
            // does not throw.
            s_CampAndRelationToCamps[pair] = camps;
            return camps;
        }

        /// <summary>
        /// Straight-line distance between the two cached transform positions; both entities must be
        /// non-null.
        /// </summary>
        public static float GetDistance(Entity fromEntity, Entity toEntity)
        {
            Transform selfTransform = fromEntity.CachedTransform;
            return (toEntity.CachedTransform.position - selfTransform.position).magnitude;
        }


        /// <summary>
        /// Single-target hit. If the attacker ignores defense, the target takes its full Attack;
        /// otherwise it takes Attack minus Defense, so 30 against 12 deals 18. A difference of zero
        /// or less deals nothing and shows the attacker a tooltip.
        /// </summary>
        public static void PlayerAttack(Player attacker, TargetableObject target)
        {
            var harmHp = attacker.GetImpactData().Attack - target.GetImpactData().Defense;
            if (attacker.IsIgnoreDefense())
            {
                if (!target.IsDead)
                {
                    target.ApplyDamage(attacker, attacker.GetImpactData().Attack, DamageForceType.None);
                }
            }
            else
            {
                if (harmHp > 0)
                {
                    if (!target.IsDead)
                    {
                        target.ApplyDamage(attacker, harmHp, DamageForceType.None);
                    }
                }
                else
                {
                    UiToolTipUtility.ShowTooltip(attacker, "攻击目标防御大于我方攻击,无法破防~(提示：获取相应道具可以破防~)");
                }
            }
        }
        /// <summary>
        /// 攻击(自动计算伤害)
        /// </summary>
        public static void PlayerAttack(Player attacker, float distance, float attackedRadius,
            DamageForceType forceType = DamageForceType.None, float force = 0)
        {
            // Area variant: collects the colliders in range and runs each through the same defense
            // rule, passing along the optional force type and force.
            var sphereBox = GetPlayerHitTargets(attacker, distance, attackedRadius);
            ExcutePlayerHitTarget(attacker, sphereBox, forceType, force);
        }

        /// <summary>
        /// Nothing happens if either argument is null. The defense difference is halved with
        /// integer division: Attack 15 and Defense 6 give 9 / 2 = 4, while a difference of 1
        /// becomes 0 and deals no damage.
        /// </summary>
        public static void MonsterHitPlayer(TargetableObject attackerEntity, TargetableObject other)
        {
            if (attackerEntity == null || other == null)
            {
                return;
            }

            ImpactData attackImpactData = attackerEntity.GetImpactData();
            ImpactData defenseImpactData = other.GetImpactData();
            int damageHp = attackImpactData.Attack - defenseImpactData.Defense;
            damageHp /= 2;
            if (damageHp > 0 && !other.IsDead)
            {
                other.ApplyDamage(attackerEntity, damageHp, DamageForceType.None);
            }
        }
        /// <summary>
        /// The sphere is centred distance units ahead of the attacker along its forward axis.
        /// Shifts bind tighter than |, so the mask holds both the monster and free man layers.
        /// </summary>
        private static Collider[] GetPlayerHitTargets(Player attacker, float distance, float attackedRadius)
        {
            return Physics.OverlapSphere(
                attacker.transform.position + attacker.transform.forward * distance,
                attackedRadius,
                1 << Constant.Layer.MonsterLayer | 1 << Constant.Layer.FreeManLayer);
        }

        /// <summary>
        /// Returns at once for an empty array. Each collider with a living TargetableObject takes
        /// damage by the PlayerAttack rule, with one tooltip for each target whose defense holds.
        /// Any other collider, including one whose TargetableObject is dead, is passed to an
        /// ICanAttackedObject in its children along with the attacker's transform.
        /// </summary>
        private static void ExcutePlayerHitTarget(Player attacker, Collider[] targets,
            DamageForceType forceType = DamageForceType.None, float force = 0)
        {
            if (targets.Length == 0)
            {
                return;
            }

            //精确伤害计算算法
            for (int i = 0; i < targets.Length; i++)
            {
                var target = targets[i].GetComponent<TargetableObject>();
                if (target != null && !target.IsDead)
                {
                    int harmHp;
                    if (attacker.IsIgnoreDefense())
                    {
                        harmHp = attacker.GetImpactData().Attack;
                        target.ApplyDamage(attacker, harmHp, forceType, force);
                    }
                    else
                    {
                        harmHp = attacker.GetImpactData().Attack - target.GetImpactData().Defense;
                        if (harmHp > 0)
                        {
                            target.ApplyDamage(attacker, harmHp, forceType, force);
                        }
                        else
                        {
                            UiToolTipUtility.ShowTooltip(attacker, "攻击目标防御大于我方攻击,无法破防~(提示：获取相应道具可以破防~)");
                        }
                    }
                }
                else
                {
                    ICanAttackedObject canAttackedObject = targets[i].GetComponentInChildren<ICanAttackedObject>();
                    if (canAttackedObject != null)
                    {
                        canAttackedObject.OnAttacked(attacker.transform);
                    }
                }
            }
        }

        public static void ShowHitEffect(Vector3 position)
        {
            // Spawns the hit effect from a fixed DREffect row at the given world position, under a
            // newly generated serial id.
            var effectData = GameEntry.DataTable.GetDataTable<DREffect>().GetDataRow(24);
            var data = new EffectData(EntityExtension.GenerateSerialId(GameEntry.Entity), effectData);
            data.Position = position;
            GameEntry.Entity.ShowHitEffect(data);
        }

        public static void SendAttackFreeManEvent(object sender, float reduceTime)
        {
            // Takes the event arguments from the reference pool, fills them with reduceTime and
            // fires them from sender.
            AttackFreeManEventArgs attackFreeManEvent = GameFramework.ReferencePool.Acquire<AttackFreeManEventArgs>();
            attackFreeManEvent.Fill(reduceTime);
            GameEntry.Event.Fire(sender, attackFreeManEvent);
        }

        /// <summary>
        /// 根据速度值计算移动速度
        /// </summary>
        public static float CalculateMoveSpeed(float speed)
        {
            // A speed of 50 gives 5 here; CalculateAnimatorSpeed also gives 5,
            // CalculateRotateSpeed gives 600 and CalculateAcceleration gives 40.
            return 0.1f * speed;
        }

        public static float CalculateAnimatorSpeed(float speed)
        {
            return speed / 10;
        }

        public static float CalculateRotateSpeed(float speed)
        {
            return 12 * speed;
        }

        public static float CalculateAcceleration(float speed)
        {
            return 0.8f * speed;
        }

        /// <summary>
        /// 计算伤害值
        /// </summary>
        private static int CalcDamageHP(int attack, int defense)
        {
            // Damage is attack squared divided by attack plus defense, in integer arithmetic. For
            // example, 10 against 10 gives 100 / 20 = 5, and defense 0 returns attack unchanged.
            // Attack of zero or less gives 0, negative defense counts as 0, and attack*attack
            // stays within int range only up to 46340.
            if (attack <= 0)
            {
                return 0;
            }

            if (defense < 0)
            {
                defense = 0;
            }

            return (attack * attack) / (attack + defense);
        }
    }
}
