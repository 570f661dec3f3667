/*
 * Form logic base whose helpers forward to GameEntry's UI and sound components.
 */
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    /// <summary>
    /// UGUI界面基类。子类重写 OnInit、OnOpen、OnClose、OnUpdate 时都要调用基类。
    /// </summary>
    public abstract class UGuiForm : UIFormLogic
    {
        /// <summary>
        /// 关闭界面。界面没有淡出动画，ignoreFade 两种情况都立即关闭。
        /// </summary>
        public void Close(bool ignoreFade = false)
        {
            // Goes through the UIExtension overload taking a UGuiForm, which closes this logic's
            // UIForm.
            GameEntry.UI.CloseUIForm(this);
        }

        public void PlayUISound(int uiSoundId)
        {
            GameEntry.Sound.PlayUISound(uiSoundId);
        }
    }
}
