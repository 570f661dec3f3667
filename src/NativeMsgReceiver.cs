/*
 * Grants rewarded-video rewards when the native side reports a finished video: the reward key
 * picks one action, such as saving a setting flag, firing a game event, reviving the player,
 * extending the level timer or adding coins. Revival and extra time use static references that
 * SetPlayer and SetSimpleGame must fill before those keys arrive. A key not listed does nothing.
 */
using DeformedSteelSpider;
using GameFramework;
using UnityEngine;

namespace PublicComponentCenter
{
    /// <summary>
    /// 接收原生SDK的回调消息（UnitySendMessage），按奖励键发放激励视频奖励。
    /// </summary>
    public class NativeMsgReceiver : MonoBehaviour
    {
        /// <summary>
        /// 看视频奖励的金币数
        /// </summary>
        private const int RewardCoinCount = 500;

        private static Player s_Player;
        private static SimpleGame s_SimpleGame;

        public static void SetPlayer(Player player)
        {
            s_Player = player;
        }

        public static void SetSimpleGame(SimpleGame simpleGame)
        {
            s_SimpleGame = simpleGame;
        }

        /// <summary>
        /// 激励视频播放完成，rewardKey为ShowRewardedVideoAd传入的键
        /// </summary>
        public void OnRewardedVideoCompleted(string rewardKey)
        {
            Log.Info("激励视频完成，发放奖励：{0}", rewardKey);
            switch (rewardKey)
            {
                case "UnlockSurvivalGame":
                    // Unlocking stores a fixed setting name rather than the key, then fires an
                    // event so listeners can react.
                    GameEntry.Setting.SetBool("Setting.IsUnlock", true);
                    GameEntry.Event.Fire(this, ReferencePool.Acquire<EventUnlockSurvivalGameArgs>());
                    break;
                case "Setting.Skill1":
                case "Setting.Skill2":
                case "Setting.Deformation":
                    // These three keys double as setting names, so the key itself is stored as
                    // true.
                    GameEntry.Setting.SetBool(rewardKey, true);
                    break;
                case "Setting.ReLife":
                    s_Player.ReLife();
                    break;
                case "Setting.AddTime":
                    s_SimpleGame.AddLevelTimer();
                    break;
                case "Setting.Airdrop":
                    GameEntry.Event.Fire(this, ReferencePool.Acquire<AirDropEventArgs>());
                    break;
                case "Setting.AddCoin":
                    GameEntry.Coin.AddCoin(RewardCoinCount);
                    break;
            }
        }
    }
}
