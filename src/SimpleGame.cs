/*
 * Timed level mode. Once the player entity appears, it reads the level row, spawns the listed
 * enemies and starts a countdown from the row's MaxTime. Each Update decrements the countdown and
 * then checks, in order, for a timeout, the final-seconds sound, a one-time airdrop prompt, an
 * add-time prompt, and a win when the shared EnemyCount node reaches zero. Both prompts open the
 * same small tips form with this game as user data, and the open-success handler fills in its
 * text.
 */
using UnityEngine;
using GameFramework;
using GameFramework.Event;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    /// <summary>
    /// Selects the prompt text filled into the tips form; UnKnown leaves the content, the confirm
    /// label and the ad key empty.
    /// </summary>
    public enum TooltipType
    {
        UnKnown,
        Airdrop,
        AddTime,
    }
    public class SimpleGame : GameBase
    {
        /// <summary>
        /// One-shot guard so the low-time sound plays at most once per level; AddLevelTimer does
        /// not re-arm it.
        /// </summary>
        private bool isPlayTimeSound;
        /// <summary>
        /// 已空投
        /// </summary>
        private bool isAirdroped;
        /// <summary>
        /// 空投计时器
        /// </summary>
        private float _airdropTimer;
        /// <summary>
        /// 提示框类型
        /// </summary>
        private TooltipType _tooltipType;
        /// <summary>
        /// 生命周期
        /// </summary>
        private float lifeTime;
        /// <summary>
        /// 每关开始后，在此时间内，不判断通关
        /// </summary>
        private const float LifeTimerCd = 10;
        
        public override void Initialize()
        {
            // Base runs first so that _playerEntityId exists before ShowPlayer uses it.
            base.Initialize();
            _tooltipType = TooltipType.UnKnown;
            GameEntry.Event.Subscribe(OpenUIFormSuccessEventArgs.EventId ,OnOpenUiFormSuccess);
            //空投计时器
            isAirdroped = false;
            CurrentLevel = ( int)GameEntry.DataNode.GetData<VarInt>("Level.TargetLevel");
            isPlayTimeSound = false;
            lifeTime = 0;
            DRPlayer playerData = DataTableUtility.GetData<DRPlayer>(1);
            BornPointUtility.Init();


            GameEntry.Entity.ShowPlayer(new PlayerData(_playerEntityId, playerData, Vector3.up * 2.8f){Position = BornPointUtility.GetPositionFromBornPoints(0.4f ,  new Vector3(-17.24f,  0.375f , 10))});
            GameEntry.DataNode.GetOrAddNode("PlayerId").SetData<VarInt>(_playerEntityId);
            PublicComponentCenter.NativeMsgReceiver.SetSimpleGame(this);
        }


        public override void Update(float elapseSeconds, float realElapseSeconds)
        {
            base.Update(elapseSeconds, realElapseSeconds);

            // The countdown stays idle until OnShowEntitySuccess sets gameLevelTime, and it stops
            // for good after a loss or a win.
            if (GameOver || gameLevelTime <= 0 || GameSucceed)
            {
                return;
            }
            gameLevelTime -= elapseSeconds;
            lifeTime += elapseSeconds;
            // Timing out sets GameOver directly and also fires GameOverEventArgs, which the base
            // handler answers by setting the same flag.
            if (gameLevelTime <= 0)
            {
                GameOver = true;
                GameEntry.Event.Fire(this,ReferencePool.Acquire<GameOverEventArgs>());
                return;
            }

            // LifeTimerCd doubles as the warning threshold: the sound plays once when 10 seconds
            // or less remain.
            if (isPlayTimeSound == false && gameLevelTime <= LifeTimerCd)
            {
                GameEntry.Sound.PlaySoundMp3(16);
                isPlayTimeSound = true;
            }
            
            // _airdropTimer is MaxTime minus 20, so the prompt opens once, about 20 seconds in;
            // with MaxTime 120 it fires when the countdown reaches 100.
            if (GameEntry.Platform.AllowPlayPlatformAd(PlatformType.HuaWei) && isAirdroped == false
                                                                           && gameLevelTime <= _airdropTimer)
            {
                _tooltipType = TooltipType.Airdrop;   
                GameEntry.UI.OpenUIForm(UIFormId.TipsSmallForm, this);
                isAirdroped = true;
            }
            
            if (GameEntry.Platform.IsAllowAddTime && GameEntry.Platform.AllowPlayPlatformAd(PlatformType.HuaWei)
                                                  && gameLevelTime < 30)
            {
                _tooltipType = TooltipType.AddTime;
                GameEntry.UI.OpenUIForm(UIFormId.TipsSmallForm, this);
                // Clearing the platform's add-time state stops this prompt from reopening every
                // frame while fewer than 30 seconds remain.
                GameEntry.Platform.SetAddTimeState(false);
            }
            
            if (GameSucceed == false)
            {
                // lifeTime must first exceed 10 seconds, so a level cannot be won during its first
                // 10 seconds of counted time.
                if ((int)GameEntry.DataNode.GetOrAddNode("EnemyCount").GetData<VarInt>() <= 0
                    && lifeTime > LifeTimerCd)
                {
                    GameSucceed = true;
                    GameEntry.Event.Fire(this,ReferencePool.Acquire<GameSuccessEventArgs>());
                    Log.Info("闯关成功");
                }
            }
        }

        public override void Shutdown()
        {
            base.Shutdown();
            GameEntry.Event.Unsubscribe(OpenUIFormSuccessEventArgs.EventId ,OnOpenUiFormSuccess);
        }

        private void OnOpenUiFormSuccess(object sender, GameEventArgs e)
        {
            OpenUIFormSuccessEventArgs ne = (OpenUIFormSuccessEventArgs)e;
            // Only forms opened with a SimpleGame as user data are handled; all other form
            // openings are ignored.
            if (ne == null || ne.UserData == null || ne.UserData.GetType() != GetType())
            {
                return;
            }

            if (ne.UIForm.Logic.GetType() == typeof(TipsSmallForm))
            {
                TipsSmallForm tipsSmallForm = (TipsSmallForm)ne.UIForm.Logic;
                string content = string.Empty;
                string confirm = string.Empty;
                string args = string.Empty;
                // The text is chosen from _tooltipType as it stands when the form finishes
                // opening.
                switch (_tooltipType)
                {
                    case TooltipType.Airdrop:
                        content = "主系统侦测到我方战力不足以对抗敌方Boss,免费获取空投道具?,";
                        confirm = "获取";
                        args = "Setting.Airdrop";
                        break;
                    case TooltipType.AddTime:
                        content = "再给我一分钟的时间！";
                        confirm = "加时";
                        args = "Setting.AddTime";
                        break;
                }
                // Confirming shows a rewarded video ad keyed by the chosen setting string.
                tipsSmallForm.Refresh(content,confirm,()=>{GameEntry.Ad.ShowRewardedVideoAd(args);},null);
            }
        }
        /// <summary>
        /// 增加时间,单位秒/s
        /// </summary>
        public void AddLevelTimer(int addTimer = 60)
        {
            // Adds seconds to the countdown, 60 by default; it does not clear GameOver, so after a
            // timeout Update stays stopped.
            gameLevelTime += addTimer;
        }
        
        protected override void OnShowEntitySuccess(object sender, GameEventArgs e)
        {
            ShowEntitySuccessEventArgs ne = (ShowEntitySuccessEventArgs)e;
            // Only the player's appearance starts the level; other entities shown later pass
            // through this handler unchanged.
            if (ne.EntityLogicType == typeof(Player))
            {
                // Uses the reserved _mapEntityId, which the base Update waits for before it links
                // the minimap.
                GameEntry.Entity.ShowMapCamera(new MapCameraData(_mapEntityId,4));
                DRLevel level = GameEntry.DataTable.GetDataTable<DRLevel>().GetDataRow(CurrentLevel);
                // Aircraft are left out of the win count: a MonsterCount of 12 with an
                // AircraftCount of 2 stores 10.
                GameEntry.DataNode.GetOrAddNode("EnemyCount").SetData<VarInt>(level.MonsterCount - level.AircraftCount);
                gameLevelTime = level.MaxTime;
                Player player = (Player)ne.Entity.Logic;
                GameEntry.Dressing.RefreshPlayerDressingInfo(player);
                _airdropTimer = gameLevelTime - 20;
                GenerateEnemy(level);
            }
        }
        /// <summary>
        /// 参数为从DRLevel中提取各类怪物数量
        /// </summary>
        private void GenerateEnemy(DRLevel level)
        {
            // Row ids are fixed per slot: the six enemy counts use 10001 to 10006, the four boss
            // counts use 10007 to 10010, and aircraft use 10011.
            GenerateEnemyByType(level.Enemy10001Count,10001);
            GenerateEnemyByType(level.Enemy10002Count, 10002);
            GenerateEnemyByType(level.Enemy10003Count, 10003);
            GenerateEnemyByType(level.Enemy10004Count, 10004);
            GenerateEnemyByType(level.Enemy10005Count, 10005);
            GenerateEnemyByType(level.Enemy10006Count, 10006);
            GenerateBossByType(level.Boss10001Count, 10007 ,true);
            GenerateBossByType(level.Boss10002Count, 10008, true);
            GenerateBossByType(level.Boss10003Count, 10009, true);
            GenerateBossByType(level.Boss10004Count, 10010 ,true);
            GenerateAircraftByType(level.AircraftCount, 10011);
        }
    }
}
