/*
 * Builds project-relative asset paths by putting a name into a fixed folder and, for most kinds, a
 * fixed extension, e.g. GetUIFormAsset("MenuForm") gives
 * "Assets/GameMain/UI/UIForms/MenuForm.prefab". The six table, dictionary, entity, form and sprite
 * methods and GetModelTexture append their extension; the sound, music and UI sound methods expect
 * it already in the name.
 */
namespace DeformedSteelSpider
{
    /// <summary>
    /// 资源路径。
    /// </summary>
    public static class AssetUtility
    {
        public static string GetConfigAsset(string assetName)
        {
            // Config and data-table files both use .txt but sit in separate folders, so the same
            // name can exist in both.
            return string.Format("Assets/GameMain/Configs/{0}.txt", assetName);
        }

        public static string GetDataTableAsset(string assetName)
        {
            return string.Format("Assets/GameMain/DataTables/{0}.txt", assetName);
        }

        public static string GetDictionaryAsset(string assetName)
        {
            return string.Format("Assets/GameMain/Localization/{0}.txt", assetName);
        }

        public static string GetEntityAsset(string assetName)
        {
            return string.Format("Assets/GameMain/Entities/{0}.prefab", assetName);
        }

        public static string GetUIFormAsset(string assetName)
        {
            return string.Format("Assets/GameMain/UI/UIForms/{0}.prefab", assetName);
        }

        public static string GetUISpriteAsset(string assetName)
        {
            // Sprites and model textures are both .png; only the folder tells them apart.
            return string.Format("Assets/GameMain/UI/UISprites/{0}.png", assetName);
        }

        /// <summary>
        /// 模型贴图（服饰）。
        /// </summary>
        public static string GetModelTexture(string assetName)
        {
            return string.Format("Assets/GameMain/Textures/{0}.png", assetName);
        }

        /// <summary>
        /// 音效，名称带扩展名。
        /// </summary>
        public static string GetSoundAsset(string assetName)
        {
            // No extension is added: "Hit.wav" yields "Assets/GameMain/Sounds/Hit.wav", while a
            // bare "Hit" yields a path with no extension.
            return string.Format("Assets/GameMain/Sounds/{0}", assetName);
        }

        /// <summary>
        /// 音乐，名称带扩展名。
        /// </summary>
        public static string GetMusicAsset(string assetName)
        {
            return string.Format("Assets/GameMain/Music/{0}", assetName);
        }

        /// <summary>
        /// 界面音效，名称带扩展名。
        /// </summary>
        public static string GetUISoundAsset(string assetName)
        {
            return string.Format("Assets/GameMain/UI/UISounds/{0}", assetName);
        }
    }
}
