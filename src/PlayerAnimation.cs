/*
 * Receives animation event calls from the player model and forwards them to the linked Player. Hit
 * frames play the hit sound and call AttackedEnemy. The shoot frame spawns one player-camp bullet
 * per WeaponPoint under the Player. The other events switch skill effects and deformation states
 * on or off. Player must be assigned before any event fires.
 */
using Core.Procedure;
using UnityEngine;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 玩家模型的动画事件，交给Player处理
    /// </summary>
    public class PlayerAnimation : MonoBehaviour
    {
        /// <summary>
        /// 子弹实体编号
        /// </summary>
        private const int BulletTypeId = 28;

        public Player Player;

        /// <summary>
        /// 普通攻击命中帧
        /// </summary>
        public void Check4Hit()
        {
            GameEntry.Sound.PlaySoundMp3((int)SoundId.Attacked);
            Player.AttackedEnemy(1.5f, 1.5f);
        }

        /// <summary>
        /// 技能命中帧：以自身为中心的范围伤害
        /// </summary>
        public void Check4SkillHit()
        {
            GameEntry.Sound.PlaySoundMp3((int)SoundId.Attacked);
            Player.AttackedEnemy(0f, 5f);
        }

        /// <summary>
        /// 从每个武器挂点发射子弹
        /// </summary>
        public void Shoot()
        {
            // Weapon points are looked up on every shot, so the bullet count follows the current
            // children, e.g. three points give three bullets.
            WeaponPoint[] weaponPoints = Player.GetComponentsInChildren<WeaponPoint>();
            for (int i = 0; i < weaponPoints.Length; i++)
            {
                // Each bullet gets a fresh serial ID; all share the player's facing and differ
                // only in start position.
                BulletData bulletData = new BulletData(GameEntry.Entity.GenerateSerialId(), BulletTypeId)
                {
                    Camp = CampType.Player,
                    Player = Player,
                    Position = weaponPoints[i].transform.position,
                    Rotation = Player.CachedTransform.rotation
                };
                GameEntry.Entity.ShowBullet(bulletData);
            }
        }

        public void ShowSkill1Effect()
        {
            Player.ShowSkill1Effect(true);
        }

        public void HideSkill1Effect()
        {
            Player.ShowSkill1Effect(false);
        }

        public void ShowSkill2Effect()
        {
            Player.ShowSkill2Effect(true);
        }

        public void HideSkill2Effect()
        {
            Player.ShowSkill2Effect(false);
        }

        public void StartDeform()
        {
            Player.StartDeform();
        }

        public void EndDeform()
        {
            Player.EndDeform();
        }

        public void OnDeformState()
        {
            Player.OnDeformState();
        }

        public void UnDeformState()
        {
            Player.UnDeformState();
        }
    }
}
