/*
 * Level-select form: a level button stores the chosen level id in the "Level.TargetLevel" data
 * node, asks the menu procedure to start the game and closes itself; the back button reopens the
 * menu form with the same procedure and closes.
 */
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 关卡选择界面。OnOpen必须收到ProcedureMenu作为userData。
    /// </summary>
    public class LevelForm : UGuiForm
    {
        //ProcedureMenu对象实例
        private ProcedureMenu procedureMenu;

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            procedureMenu = (ProcedureMenu)userData;
        }

        protected override void OnClose(object userData)
        {
            base.OnClose(userData);
            procedureMenu = null;
        }

        /// <summary>
        /// 关卡按钮点击时调用，参数为关卡表(DRLevel)的行Id
        /// </summary>
        public void OnLevelBtnClick(int levelId)
        {
            PlayUISound(1);
            // Written before StartGame is called, so the value is already in place when that call
            // runs.
            GameEntry.DataNode.SetData<VarInt>("Level.TargetLevel", levelId);
            procedureMenu.StartGame();
            Close(true);
        }

        /// <summary>
        /// 返回按钮点击时调用，重新打开主菜单
        /// </summary>
        public void OnBackBtnClick()
        {
            PlayUISound(1);
            GameEntry.UI.OpenUIForm(UIFormId.MenuForm, procedureMenu);
            Close(true);
        }
    }
}
