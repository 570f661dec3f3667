/*
 * Animation-event receiver for ordinary monsters: a hit frame damages the player only if still in
 * attack range, and Shoot spawns an enemy-camp bullet ahead of a living monster. BulletOffset is
 * virtual so BossAnimation can move the spawn point.
 */
using UnityEngine;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 普通怪物动画事件：近战命中与射击
    /// </summary>
    public class MonsterAnimation : AbsMonsterAnimation
    {
        /// <summary>
        /// 子弹实体编号
        /// </summary>
        private const int BulletTypeId = 28;

        /// <summary>
        /// 子弹出生点在怪物前上方的距离
        /// </summary>
        protected virtual float BulletOffset
        {
            get { return 1f; }
        }

        public override void AttackPlayer()
        {
            // 命中帧时玩家仍在攻击距离内才受到伤害
            if (Monster != null && Monster.IsPlayerInAttackRange())
            {
                AIUtility.MonsterHitPlayer(Monster, Monster.TargetPlayer);
            }
        }

        public override void Shoot()
        {
            if (Monster == null || Monster.IsDead)
            {
                return;
            }
            Transform monsterTransform = Monster.CachedTransform;
            // The spawn point is offset along up plus forward: a monster at the origin facing +z
            // spawns the bullet at (0,1,1), or at (0,2,2) for the boss.
            BulletData bulletData = new BulletData(GameEntry.Entity.GenerateSerialId(), BulletTypeId)
            {
                Camp = CampType.Enemy,
                Monster = Monster,
                Position = monsterTransform.position + (Vector3.up + monsterTransform.forward) * BulletOffset,
                Rotation = monsterTransform.rotation
            };
            GameEntry.Entity.ShowBullet(bulletData);
        }
    }
}
