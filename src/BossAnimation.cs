/*
 * Boss variant of MonsterAnimation: a hit frame plays the attacked sound before the range-checked
 * AttackPlayer, and bullets spawn twice as far out.
 */
using Core.Procedure;

namespace DeformedSteelSpider
{
    /// <summary>
    /// Boss动画事件：同普通怪物，重击命中时带音效，子弹从更远处射出
    /// </summary>
    public class BossAnimation : MonsterAnimation
    {
        protected override float BulletOffset
        {
            get { return 2f; }
        }

        public override void Check4Hit()
        {
            GameEntry.Sound.PlaySoundMp3((int)SoundId.Attacked);
            AttackPlayer();
        }
    }
}
