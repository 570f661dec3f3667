/*
 * Lets game code open forms by UIFormId and close them by their UGuiForm logic.
 */
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 界面扩展方法。
    /// </summary>
    public static class UIExtension
    {
        /// <summary>
        /// 按界面编号打开界面，资源名即编号名，都在"Default"界面组。
        /// </summary>
        public static int OpenUIForm(this UIComponent uiComponent, UIFormId uiFormId, object userData = null)
        {
            // Passes the member's name to AssetUtility, so a renamed member needs a matching
            // asset; returns the framework's serial id.
            return uiComponent.OpenUIForm(AssetUtility.GetUIFormAsset(uiFormId.ToString()), "Default", userData);
        }

        public static void CloseUIForm(this UIComponent uiComponent, UGuiForm uiForm)
        {
            uiComponent.CloseUIForm(uiForm.UIForm);
        }
    }
}
