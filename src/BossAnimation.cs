using Core.Procedure;
using UnityEngine;

namespace DeformedSteelSpider
{
    /// <summary>
    /// Boss动画事件：重击命中（带音效）与射击
    /// </summary>
    public class BossAnimation : AbsMonsterAnimation
    {
        /// <summary>
        /// 子弹实体编号
        /// </summary>
        private const int BulletTypeId = 28;

        public override void AttackPlayer()
        {
            if (Monster != null && Monster.IsPlayerInAttackRange())
            {
                AIUtility.MonsterHitPlayer(Monster, Monster.TargetPlayer);
            }
        }

        public override void Check4Hit()
        {
            GameEntry.Sound.PlaySoundMp3((int)SoundId.Attacked);
            AttackPlayer();
        }

        public override void Shoot()
        {
            if (Monster == null || Monster.IsDead)
            {
                return;
            }
            Transform bossTransform = Monster.CachedTransform;
            BulletData bulletData = new BulletData(GameEntry.Entity.GenerateSerialId(), BulletTypeId)
            {
                Camp = CampType.Enemy,
                Monster = Monster,
                Position = bossTransform.position + Vector3.up * 2f + bossTransform.forward * 2f,
                Rotation = bossTransform.rotation
            };
            GameEntry.Entity.ShowBullet(bulletData);
        }
    }
}
