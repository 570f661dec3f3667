/*
 * Decides whether ad-gated features, reviving and adding time, are allowed, based on the platform
 * chosen in the inspector and on GameEntry.Ad.IsFreeApp. It also counts games played in the
 * settings store. Awake copies the serialized platform, and Initialize loads "Setting.GameCount"
 * and resets both flags. The setters can turn a flag on only when ads for the platform are
 * allowed.
 */
using GameFramework;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    public class PlatformComponent : GameFrameworkComponent
    {
        [SerializeField]
        private PlatformType m_PlatformType = PlatformType.Oppo;
        public PlatformType CurrentPlatformType { get; private set; }
        public int GameCount { get; private set; }
        public bool IsAllowReLife { get; private set; }
        public bool IsAllowAddTime { get; private set; }
        protected override void Awake()
        {
            base.Awake();
            CurrentPlatformType = m_PlatformType;
        }
        public void Initialize()
        {
            Log.Info("当前运行平台是：{0}", CurrentPlatformType.ToString());
            GameCount = GameEntry.Setting.GetInt("Setting.GameCount", 0);
            Log.Info("当前游戏次数是：{0}", GameCount);
            ResetCurrentGameState();
        }
        /// <summary>
        /// 激励广告是否允许当前平台的游戏玩法调用。
        /// </summary>
        /// <param name="platformType">广告代码所在平台</param>
        /// <returns></returns>
        public bool AllowPlayPlatformAd(PlatformType platformType)
        {
            if (GameEntry.Ad.IsFreeApp)
            {
                return false;
            }
            // Ads are allowed only when IsFreeApp is false and the requested platform equals the
            // current one; with the default Oppo, asking for HuaWei gives false.
            return platformType==CurrentPlatformType;
        }
        /// <summary>
        /// 针对视频广告、游戏次数、平台分别重置相关的游戏玩法
        /// </summary>
        public void ResetCurrentGameState()
        {
            if (AllowPlayPlatformAd(PlatformType.HuaWei))
            {
                this.IsAllowReLife = true;
                this.IsAllowAddTime = true;
            }
            else
            {
                this.IsAllowReLife = false;
                this.IsAllowAddTime = false;
            }
            
        }
        /// <summary>
        /// 设置是否允许本局游戏玩法复活
        /// </summary>
        /// <param name="isAllowReLife"></param>
        public void SetReLifeState(bool isAllowReLife)
        {
            // The & operator on bools evaluates both sides and is true only when ads are allowed
            // and the caller passed true, so passing true on a platform other than HuaWei still
            // leaves false.
            this.IsAllowReLife = AllowPlayPlatformAd(PlatformType.HuaWei)&isAllowReLife;
        }

        public void SetAddTimeState(bool isAllowAddTime)
        {
            this.IsAllowAddTime = AllowPlayPlatformAd(PlatformType.HuaWei)&isAllowAddTime;
        }

        public void AddGameCount()
        {
            // The new count is written to the settings store at once.
            GameCount++;
            GameEntry.Setting.SetInt("Setting.GameCount", GameCount);
        }
    }
}
