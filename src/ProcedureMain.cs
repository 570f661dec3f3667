/*
 * Runs a game session. On entry it builds SimpleGame or SurvivalGame from the stored mode, opens
 * the game form and initializes the game, then ticks it every frame. Menu, restart and next-level
 * events only set flags, and OnUpdate acts on them: it returns to the menu first, otherwise it
 * stops and rebuilds the game, so teardown never happens inside an event callback. Leaving
 * unsubscribes, shuts the game down and hides every entity.
 */
using GameFramework.Event;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 游戏流程。按"GameMode"数据节点创建SimpleGame或SurvivalGame，处理返回菜单、重新开始和下一关。
    /// </summary>
    public class ProcedureMain : ProcedureBase
    {
        private GameBase m_CurrentGame = null;
        private bool m_GotoMenu = false;
        private bool m_RestartGame = false;

        /// <summary>
        /// 当前游戏模式，游戏界面从这里读取剩余时间
        /// </summary>
        public GameBase CurrentGame
        {
            get
            {
                return m_CurrentGame;
            }
        }

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);
            // A flag left set from the previous visit would leave or restart at once, so both are
            // cleared.
            m_GotoMenu = false;
            m_RestartGame = false;
            GameEntry.Event.Subscribe(ReturnToMenuEventArgs.EventId, OnReturnToMenu);
            GameEntry.Event.Subscribe(RestartGameEventArgs.EventId, OnRestartGame);
            GameEntry.Event.Subscribe(EventGotoNextLevelArgs.EventId, OnGotoNextLevel);
            StartGame();
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            GameEntry.Event.Unsubscribe(ReturnToMenuEventArgs.EventId, OnReturnToMenu);
            GameEntry.Event.Unsubscribe(RestartGameEventArgs.EventId, OnRestartGame);
            GameEntry.Event.Unsubscribe(EventGotoNextLevelArgs.EventId, OnGotoNextLevel);
            // Hides entities still loading as well as loaded ones, so nothing from this session
            // outlives it.
            StopGame();
            base.OnLeave(procedureOwner, isShutdown);
        }

        protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);
            if (m_GotoMenu)
            {
                // ProcedureMenu打开主菜单
                ChangeState<ProcedureMenu>(procedureOwner);
                return;
            }

            if (m_RestartGame)
            {
                // 同一关卡(或已写入的下一关)重新开始
                m_RestartGame = false;
                // Stop and start happen in the same frame; the new game is chosen from GameMode
                // again, so a restart keeps the mode.
                StopGame();
                StartGame();
                return;
            }

            m_CurrentGame.Update(elapseSeconds, realElapseSeconds);
        }

        private void StartGame()
        {
            // Any mode other than Survival gives a SimpleGame.
            GameMode gameMode = (GameMode)GameEntry.DataNode.GetData<VarInt>("GameMode").Value;
            if (gameMode == GameMode.Survival)
            {
                m_CurrentGame = new SurvivalGame();
            }
            else
            {
                m_CurrentGame = new SimpleGame();
            }

            // The form opens before the player is shown, so it hears the player's first HP event.
            GameEntry.UI.OpenUIForm(UIFormId.GameForm, this);
            m_CurrentGame.Initialize();
            // Counted on every start, so each restart and each next level also adds to the
            // platform's game count.
            GameEntry.Platform.AddGameCount();
        }

        private void StopGame()
        {
            m_CurrentGame.Shutdown();
            m_CurrentGame = null;
            GameEntry.Entity.HideAllLoadingEntities();
            GameEntry.Entity.HideAllLoadedEntities();
        }

        private void OnReturnToMenu(object sender, GameEventArgs e)
        {
            m_GotoMenu = true;
        }

        private void OnRestartGame(object sender, GameEventArgs e)
        {
            m_RestartGame = true;
        }

        private void OnGotoNextLevel(object sender, GameEventArgs e)
        {
            // E.g. finishing level 3 looks up row 4 of the level table; if row 4 exists it becomes
            // the target and the game restarts, otherwise the player goes to the menu.
            int nextLevel = m_CurrentGame.CurrentLevel + 1;
            // 没有下一关时回到主菜单
            if (GameEntry.DataTable.GetDataTable<DRLevel>().GetDataRow(nextLevel) == null)
            {
                m_GotoMenu = true;
                return;
            }

            GameEntry.DataNode.SetData<VarInt>("Level.TargetLevel", nextLevel);
            m_RestartGame = true;
        }
    }
}
