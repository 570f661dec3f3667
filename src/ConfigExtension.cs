/*
 * Loads a named config. A null or empty name is rejected with a warning; otherwise the name is
 * mapped to its asset path through AssetUtility.GetConfigAsset and passed, with userData, to the
 * component's own three-argument LoadConfig.
 */
using UnityGameFramework.Runtime;
using GameFramework;

namespace DeformedSteelSpider
{
    public static class ConfigExtension
    {
        /// <summary>
        /// 加载配置。
        /// </summary>
        /// <param name="configComponent">配置组件。</param>
        /// <param name="configName">配置名称。</param>
        public static void LoadConfig(this ConfigComponent configComponent, string configName, object userData = null)
        {
            if (string.IsNullOrEmpty(configName))
            {
                Log.Warning("Config name is invalid.");
                return;
            }

            configComponent.LoadConfig(configName, AssetUtility.GetConfigAsset(configName), userData);
        }
    }
}
