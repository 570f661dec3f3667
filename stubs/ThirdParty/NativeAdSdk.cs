// Stand-in for the native (Android) ad network SDK that AdComponent calls: interstitials are only logged; a rewarded
// video reports itself watched on a later frame by UnitySendMessage(callback object, "OnRewardedVideoCompleted", key),
// as the native SDK calls back; privacy policy and customer service open a logged URL; quit quits the player.
using System.Collections.Generic;
using UnityEngine;

namespace NativeAd
{
    public static class NativeAdSdk
    {
        public const string PrivacyPolicyUrl = "https://ad-sdk.example/privacy-policy";
        public const string CustomerServiceUrl = "https://ad-sdk.example/customer-service";
        private static string s_CallbackObject = "Ad";
        private static readonly List<string> s_Watched = new List<string>();
        private static Runner s_Runner;

        static NativeAdSdk() { PlayerHost.Resetting += () => s_Watched.Clear(); }

        public static void Init(string callbackObject) { s_CallbackObject = callbackObject; }

        public static void ShowInterstitialAd() { PlayerHost.Log("AdSdk: interstitial ad shown"); }

        public static void ShowRewardedVideoAd(string rewardKey)
        {
            PlayerHost.Log("AdSdk: rewarded video shown (" + rewardKey + ")");
            if (!s_Runner) s_Runner = new GameObject("NativeAdSdk").AddComponent<Runner>();
            s_Watched.Add(rewardKey);
        }

        public static void PrivacyPolicy() { Application.OpenURL(PrivacyPolicyUrl); }

        public static void ContactCustomerService() { Application.OpenURL(CustomerServiceUrl); }

        public static void Quit() { PlayerHost.Log("AdSdk: quit"); Application.Quit(); }

        private sealed class Runner : MonoBehaviour
        {
            private void Update()
            {
                if (s_Watched.Count == 0) return;
                string[] keys = s_Watched.ToArray();
                s_Watched.Clear();
                foreach (string key in keys)
                {
                    PlayerHost.Log("AdSdk: rewarded video watched (" + key + ")");
                    GameObject receiver = PlayerHost.Find(s_CallbackObject);
                    if (receiver != null) receiver.SendMessage("OnRewardedVideoCompleted", key);
                }
            }
        }
    }
}
