/*
 * Adds a LoadDictionary overload to LocalizationComponent that takes only a dictionary name and
 * resolves the asset path through AssetUtility.
 */
using GameFramework;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    public static class LocalizationExtension
    {
        /// <summary>
        /// 加载字典。
        /// </summary>
        /// <param name="dictionaryName">字典名称。</param>
        /// <param name="userData">用户自定义数据。</param>
        public static void LoadDictionary(this LocalizationComponent localizationComponent,string dictionaryName, object userData = null)
        {
            // A null or empty name is logged as a warning, and nothing is loaded.
            if (string.IsNullOrEmpty(dictionaryName))
            {
                Log.Warning("Dictionary name is invalid.");
                return;
            }
            localizationComponent.LoadDictionary(dictionaryName, AssetUtility.GetDictionaryAsset(dictionaryName), userData);
        }
    }
}
