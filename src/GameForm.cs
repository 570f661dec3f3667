/*
 * In-game HUD form that turns button presses into player events and shows HP, remaining time,
 * enemy count, tooltips, monster info and the match result. OnOpen resets the panels and skill
 * cooldowns and subscribes five game events, which OnClose unsubscribes, so a reopened form starts
 * clean. OnUpdate polls the time from the main procedure's current game and the enemy count from
 * the data node every frame, and counts down the tooltip. Skill buttons fire only when TryUseSkill
 * finds the cooldown idle; result buttons fire their event and then close the form.
 */
using GameFramework;
using GameFramework.Event;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 游戏界面。OnOpen必须收到ProcedureMain作为userData，剩余时间从它的当前游戏读取。
    /// </summary>
    public class GameForm : UGuiForm
    {
        /// <summary>
        /// 技能1-3的冷却，按钮点击时检查
        /// </summary>
        [SerializeField] private SkillCd[] _skillCds;

        [SerializeField] private Text _hpText;
        [SerializeField] private Text _timeText;
        [SerializeField] private Text _enemyCountText;

        [SerializeField] private GameObject _tooltip;
        [SerializeField] private Text _tooltipText;

        [SerializeField] private GameObject _monsterInfo;
        [SerializeField] private Text _monsterInfoText;

        /// <summary>
        /// 结算面板
        /// </summary>
        [SerializeField] private GameObject _resultPanel;
        [SerializeField] private Text _resultText;
        [SerializeField] private GameObject _nextLevelBtn;

        /// <summary>
        /// 跳跃按钮，按下时起跳并发出跳跃事件
        /// </summary>
        [SerializeField] private ETCButton _jumpBtn;

        /// <summary>
        /// Cleared in OnClose, so it is only valid between OnOpen and OnClose.
        /// </summary>
        private ProcedureMain procedureMain;
        /// <summary>
        /// Seconds left before the tooltip hides; zero or less means no countdown is running.
        /// </summary>
        private float _tooltipTimer;

        #region 重载

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            // 同Inspector中绑定的onDown：按下跳跃按钮即发出跳跃事件
            _jumpBtn.onDown.AddListener(OnJumpBtnClick);
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            // A direct cast: userData of any other type throws here instead of leaving the field
            // null.
            procedureMain = (ProcedureMain)userData;
            _tooltipTimer = 0;
            _tooltip.SetActive(false);
            _monsterInfo.SetActive(false);
            _resultPanel.SetActive(false);
            // Cooldown state from the previous open is reset on every open.
            for (int i = 0; i < _skillCds.Length; i++)
            {
                _skillCds[i].Reset();
            }
            RegisterGameEvent();
        }

        protected override void OnClose(object userData)
        {
            base.OnClose(userData);
            procedureMain = null;
            UnRegisterGameEvent();
        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
            // Cooldowns tick every frame, even while the result panel is showing.
            for (int i = 0; i < _skillCds.Length; i++)
            {
                _skillCds[i].OnUpdate();
            }

            if (procedureMain.CurrentGame != null)
            {
                // Negative time is shown as 0, and format "0" rounds to a whole number, so 12.6
                // seconds shows as 13.
                _timeText.text = "剩余时间：" + System.Math.Max(0f, procedureMain.CurrentGame.gameLevelTime).ToString("0");
            }
            // EnemyCount is written once the player is shown, so it reads 0 until then.
            VarInt enemyCount = GameEntry.DataNode.GetData<VarInt>("EnemyCount");
            _enemyCountText.text = "剩余敌人：" + (enemyCount == null ? 0 : enemyCount.Value);

            // Counts down in game time; on the frame it reaches zero or below the tooltip hides,
            // e.g. a 2 s tooltip at 0.5 s per frame hides on the fourth frame.
            if (_tooltipTimer > 0)
            {
                _tooltipTimer -= elapseSeconds;
                if (_tooltipTimer <= 0)
                {
                    _tooltip.SetActive(false);
                }
            }
        }

        #endregion

        #region 按钮事件

        public void OnJumpBtnClick()
        {
            // Each event object is taken from the reference pool and handed to the event component
            // to dispatch.
            GameEntry.Event.Fire(this, ReferencePool.Acquire<PlayerJumpEventArgs>());
        }

        public void OnFly1BtnClick()
        {
            // Both fly buttons share one event type; the index 1 or 2 tells handlers which button
            // was pressed.
            FireFlyEvent(1);
        }

        public void OnFly2BtnClick()
        {
            FireFlyEvent(2);
        }

        public void OnUpBtnClick()
        {
            GameEntry.Event.Fire(this, ReferencePool.Acquire<PlayerUpEventArgs>());
        }

        public void OnDownBtnClick()
        {
            GameEntry.Event.Fire(this, ReferencePool.Acquire<PlayerDownEventArgs>());
        }

        public void OnAttack1BtnClick()
        {
            GameEntry.Event.Fire(this, ReferencePool.Acquire<PlayerAttack1EventArgs>());
        }

        public void OnAttack2BtnClick()
        {
            GameEntry.Event.Fire(this, ReferencePool.Acquire<PlayerAttack2EventArgs>());
        }

        public void OnSkill1BtnClick()
        {
            // Skill buttons use cooldown slots 0, 1 and 2 in order, so _skillCds needs at least
            // three entries.
            if (TryUseSkill(0))
            {
                GameEntry.Event.Fire(this, ReferencePool.Acquire<PlayerSkill1EventArgs>());
            }
        }

        public void OnSkill2BtnClick()
        {
            if (TryUseSkill(1))
            {
                GameEntry.Event.Fire(this, ReferencePool.Acquire<PlayerSkill2EventArgs>());
            }
        }

        public void OnSkill3BtnClick()
        {
            if (TryUseSkill(2))
            {
                GameEntry.Event.Fire(this, ReferencePool.Acquire<PlayerSkill3EventArgs>());
            }
        }

        /// <summary>
        /// 返回主菜单
        /// </summary>
        public void OnReturnToMenuBtnClick()
        {
            PlayUISound(1);
            GameEntry.Event.Fire(this, ReferencePool.Acquire<ReturnToMenuEventArgs>());
            Close(true);
        }

        /// <summary>
        /// 重新开始本关
        /// </summary>
        public void OnRestartBtnClick()
        {
            PlayUISound(1);
            // Unlike the other result buttons, the restart event carries a value, which is filled
            // before firing.
            RestartGameEventArgs ne = ReferencePool.Acquire<RestartGameEventArgs>();
            ne.Fill(false);
            GameEntry.Event.Fire(this, ne);
            Close(true);
        }

        /// <summary>
        /// 下一关，只在闯关成功后显示
        /// </summary>
        public void OnNextLevelBtnClick()
        {
            PlayUISound(1);
            GameEntry.Event.Fire(this, ReferencePool.Acquire<EventGotoNextLevelArgs>());
            Close(true);
        }

        #endregion

        private void FireFlyEvent(int flyIndex)
        {
            PlayerFlyEventArgs ne = ReferencePool.Acquire<PlayerFlyEventArgs>();
            ne.Fill(flyIndex);
            GameEntry.Event.Fire(this, ne);
        }

        /// <summary>
        /// 技能冷却中返回false，否则开始冷却
        /// </summary>
        private bool TryUseSkill(int index)
        {
            // A cooling skill is refused without touching its cooldown, so repeated taps do not
            // extend it.
            if (_skillCds[index].IsSkillCool)
            {
                return false;
            }
            _skillCds[index].OnBtnClick();
            return true;
        }

        private void RegisterGameEvent()
        {
            // Subscribed on every OnOpen; UnRegisterGameEvent must remove the same five handlers
            // on close.
            GameEntry.Event.Subscribe(PlayerHpChangeEventArgs.EventId, OnPlayerHpChange);
            GameEntry.Event.Subscribe(ShowTooltipEventArgs.EventId, OnShowTooltip);
            GameEntry.Event.Subscribe(MonsterInfoChangeEventArgs.EventId, OnMonsterInfoChange);
            GameEntry.Event.Subscribe(GameOverEventArgs.EventId, OnGameOver);
            GameEntry.Event.Subscribe(GameSuccessEventArgs.EventId, OnGameSuccess);
        }

        private void UnRegisterGameEvent()
        {
            GameEntry.Event.Unsubscribe(PlayerHpChangeEventArgs.EventId, OnPlayerHpChange);
            GameEntry.Event.Unsubscribe(ShowTooltipEventArgs.EventId, OnShowTooltip);
            GameEntry.Event.Unsubscribe(MonsterInfoChangeEventArgs.EventId, OnMonsterInfoChange);
            GameEntry.Event.Unsubscribe(GameOverEventArgs.EventId, OnGameOver);
            GameEntry.Event.Unsubscribe(GameSuccessEventArgs.EventId, OnGameSuccess);
        }

        private void OnPlayerHpChange(object sender, GameEventArgs e)
        {
            PlayerHpChangeEventArgs ne = (PlayerHpChangeEventArgs)e;
            // Current HP below zero is shown as 0, e.g. -15 of 100 shows as 0/100.
            _hpText.text = string.Format("生命：{0}/{1}", System.Math.Max(0, ne.CurrentHp), ne.MaxHp);
        }

        private void OnShowTooltip(object sender, GameEventArgs e)
        {
            ShowTooltipEventArgs ne = (ShowTooltipEventArgs)e;
            // A newer tooltip replaces the shown one and restarts the timer.
            _tooltipText.text = ne.Tooltip;
            _tooltipTimer = ne.ActiveTime;
            _tooltip.SetActive(true);
        }

        private void OnMonsterInfoChange(object sender, GameEventArgs e)
        {
            MonsterInfoChangeEventArgs ne = (MonsterInfoChangeEventArgs)e;
            // Name and HP text are joined with a space; the panel stays visible until the form is
            // reopened.
            _monsterInfoText.text = ne.MonsterName + " " + ne.HpString;
            _monsterInfo.SetActive(true);
        }

        private void OnGameOver(object sender, GameEventArgs e)
        {
            // The player may fire GameOver after a success (e.g. dying late); the first result stays.
            if (_resultPanel.activeSelf)
            {
                return;
            }
            ShowResult("闯关失败", false);
        }

        private void OnGameSuccess(object sender, GameEventArgs e)
        {
            // There is no guard here, so a success replaces any result already on the panel.
            ShowResult("闯关成功", true);
        }

        private void ShowResult(string result, bool isSucceed)
        {
            _resultText.text = result;
            // The next-level button appears only for a success.
            _nextLevelBtn.SetActive(isSucceed);
            _resultPanel.SetActive(true);
        }
    }
}
