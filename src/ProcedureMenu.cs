/*
 * Shows the main menu and starts its music, then waits for a form to call StartGame and switches
 * to the game procedure on the next update. The mode reaches the game through the shared data
 * node, so SetCurrentGameMode must run before that switch. The menu form reference is captured
 * when its open-success event arrives and cleared on leave.
 */
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 主菜单流程。MenuForm和LevelForm以本流程为userData，通过SetCurrentGameMode和StartGame进入游戏。
    /// </summary>
    public class ProcedureMenu : ProcedureBase
    {
        private bool m_StartGame = false;
        private MenuForm m_MenuForm = null;

        /// <summary>
        /// 记录本次游戏模式，游戏流程和实体从"GameMode"数据结点读取。
        /// </summary>
        public void SetCurrentGameMode(GameMode gameMode)
        {
            GameEntry.DataNode.SetData<VarInt>("GameMode", (int)gameMode);
        }

        /// <summary>
        /// 开始游戏，下一帧切换到游戏流程。
        /// </summary>
        public void StartGame()
        {
            // Only a flag; the state change happens in OnUpdate.
            m_StartGame = true;
        }

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);
            // Without this reset, returning from a game would start another one immediately.
            m_StartGame = false;

            GameEntry.Event.Subscribe(OpenUIFormSuccessEventArgs.EventId, OnOpenUIFormSuccess);
            GameEntry.UI.OpenUIForm(UIFormId.MenuForm, this);
            // MenuForm的音乐开关初始为播放状态
            GameEntry.Sound.PlayMusic(1);
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            GameEntry.Event.Unsubscribe(OpenUIFormSuccessEventArgs.EventId, OnOpenUIFormSuccess);
            m_MenuForm = null;
            base.OnLeave(procedureOwner, isShutdown);
        }

        protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);
            if (m_StartGame)
            {
                // ChangeState leaves this procedure, and its OnLeave drops the subscription and
                // the form reference.
                ChangeState<ProcedureMain>(procedureOwner);
            }
        }

        private void OnOpenUIFormSuccess(object sender, GameEventArgs e)
        {
            OpenUIFormSuccessEventArgs ne = (OpenUIFormSuccessEventArgs)e;
            if (ne.UserData != this)
            {
                return;
            }

            // LevelForm也以本流程为userData打开，只处理MenuForm
            m_MenuForm = ne.UIForm.Logic as MenuForm;
            if (m_MenuForm != null)
            {
                //菜单打开后刷新视频角标（华为平台还会播放插屏并提示解锁生存模式）
                m_MenuForm.RefreshVideoIcon();
            }
        }
    }
}
