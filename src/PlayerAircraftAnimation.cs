/*
 * Forwards aircraft animation callbacks to a Player, which is shown or hidden together with its
 * weapon effects, or told to hit nearby enemies. SetPlayer must run first, since every callback
 * uses _player.
 */
using Core.Procedure;
using UnityEngine;

namespace DeformedSteelSpider
{
    public class PlayerAircraftAnimation : MonoBehaviour 
    {
        private Player _player;

        public void SetPlayer(Player player)
        {
            this._player = player;
        }

        public void HideRing()
        {
            // Shows the body and turns weapon effects on, reversing HideBody.
            this._player.ShowBody();
            this._player.EnabledWeaponEffect(true);
        }
        public void HideBody()
        {
            this._player.HideBody();
            this._player.EnabledWeaponEffect(false);
        }

        public void Check4Hit()
        {
            // 播放攻击音效
            GameEntry.Sound.PlaySoundMp3((int)SoundId.Attacked);

            // 比较敌人距离和攻击范围，如果在攻击距离内则伤害之。
            AttackedDamage(0.3f, 0.3f);
        }

        /// <summary>
        /// Check4Hit always passes 0.3 for both values.
        /// </summary>
        private void AttackedDamage(float distance, float attackedRadius)
        {
            _player.AttackedEnemy(distance, attackedRadius);
        }
    }
}
