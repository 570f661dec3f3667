/*
 * Forwards the game's ad, quit, privacy and customer-service requests to the static NativeAdSdk
 * API, and holds no state beyond two Inspector flags. Awake initialises the SDK with this
 * GameObject's name, so it must run before any other call here; that name is where SDK callbacks
 * such as rewarded-video completion are delivered.
 */
using NativeAd;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace PublicComponentCenter
{
    /// <summary>
    /// 广告组件，把游戏的广告请求转给原生广告SDK。激励视频的奖励由SDK回调NativeMsgReceiver发放。
    /// </summary>
    public class AdComponent : GameFrameworkComponent
    {
        /// <summary>
        /// 白包（免费包）
        /// </summary>
        public bool IsFreeApp = false;

        /// <summary>
        /// 允许直接由Unity退出游戏，否则由SDK退出
        /// </summary>
        public bool AllowUnityQuit = false;

        protected override void Awake()
        {
            base.Awake();
            // SDK回调发送到本对象上的NativeMsgReceiver
            NativeAdSdk.Init(gameObject.name);
        }

        public void ShowInterstitialAd()
        {
            NativeAdSdk.ShowInterstitialAd();
        }

        /// <summary>
        /// 播放激励视频，看完后以rewardKey回调NativeMsgReceiver.OnRewardedVideoCompleted
        /// </summary>
        public void ShowRewardedVideoAd(string rewardKey)
        {
            NativeAdSdk.ShowRewardedVideoAd(rewardKey);
        }

        public void Quit()
        {
            // With AllowUnityQuit false the SDK handles the exit; Unity's Application.Quit is used
            // only when the flag is set in the Inspector.
            if (AllowUnityQuit)
            {
                Application.Quit();
            }
            else
            {
                NativeAdSdk.Quit();
            }
        }

        public void PrivacyPolicy()
        {
            NativeAdSdk.PrivacyPolicy();
        }

        public void ContactCustomerService()
        {
            NativeAdSdk.ContactCustomerService();
        }
    }
}
