/*游戏模式
 */
using GameFramework;
using GameFramework.Event;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    /// <summary>
    /// Base for game modes. Initialize subscribes to entity and game-over events and reserves the
    /// player and map entity ids. Update links the minimap to the player once. Shutdown must be
    /// called to drop the same three subscriptions.
    /// </summary>
    public abstract class GameBase
    {
        public int CurrentLevel { get; protected set; }
        protected int _playerEntityId;
        protected int _mapEntityId;
        public bool GameOver { get; protected set; }
        public bool GameSucceed { get; protected set; }

        private bool _isInitMap;
        /// <summary>
        /// Seconds left in the level; it stays 0 until a subclass sets it, and SimpleGame treats 0
        /// or less as a stopped timer.
        /// </summary>
        public float gameLevelTime = 0;
        public virtual void Initialize()
        {
            GameOver = false;
            GameSucceed = false;
            _isInitMap = false;
            // Each of these three subscriptions has a matching Unsubscribe in Shutdown, so adding
            // one here needs a matching removal there.
            GameEntry.Event.Subscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            GameEntry.Event.Subscribe(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);
            GameEntry.Event.Subscribe(GameOverEventArgs.EventId,OnGameOver);
            // Ids are reserved before subclasses show anything, so overrides must call
            // base.Initialize first and then spawn the player with _playerEntityId.
            _playerEntityId = GameEntry.Entity.GenerateSerialId();
            _mapEntityId = GameEntry.Entity.GenerateSerialId();
            GameEntry.Platform.ResetCurrentGameState();
        }

        public virtual void Shutdown()
        {
            GameEntry.Event.Unsubscribe(GameOverEventArgs.EventId,OnGameOver);
            GameEntry.Event.Unsubscribe(ShowEntitySuccessEventArgs.EventId, OnShowEntitySuccess);
            GameEntry.Event.Unsubscribe(ShowEntityFailureEventArgs.EventId, OnShowEntityFailure);
        }

        /// <summary>
        /// Sets the flag for any GameOverEventArgs that is fired, including one fired by this game
        /// itself.
        /// </summary>
        private void OnGameOver(object sender, GameEventArgs e)
        {
            GameOver = true;
        }
        
        public virtual void Update(float elapseSeconds, float realElapseSeconds)
        {
            // Polls every frame until both the player and map entities exist, then wires the
            // minimap target once.
            if (_isInitMap == false)
            {
                if (GameEntry.Entity.HasEntity(_playerEntityId) && GameEntry.Entity.HasEntity(_mapEntityId))
                {
                    bl_MiniMap bl =  GameEntry.Entity.GetEntity(_mapEntityId).transform.Find("MiniMap").GetComponent<bl_MiniMap>();
                    if (bl == null)
                    {
                        Log.Warning("在MapCamera的MiniMap上找不到bl_MiniMap脚本");
                    }
                    else
                    {
                        bl.m_Target = GameEntry.Entity.GetEntity(_playerEntityId).gameObject;
                    }

                    // Set even when the component is missing, so the warning is logged only once
                    // and the lookup is not retried.
                    _isInitMap = true;
                }
            }
        }

        protected virtual void OnShowEntitySuccess(object sender, GameEventArgs e)
        {
            
        }
        protected virtual void OnShowEntityFailure(object sender, GameEventArgs e)
        {
            ShowEntityFailureEventArgs ne = (ShowEntityFailureEventArgs)e;
            Log.Warning("Show entity failure with error message '{0}'.", ne.ErrorMessage);
        }

        /// <summary>
        /// Spawns monsterCount monsters from one table row, each with its own fresh serial id; a
        /// zero or negative count spawns nothing.
        /// </summary>
        protected void GenerateEnemyByType(int monsterCount,int monsterId)
        {
            if (monsterCount > 0)
            {
                for (int a = 0; a < monsterCount; a++)
                {
                    DRMonster monsterData =
                        GameEntry.DataTable.GetDataTable<DRMonster>().GetDataRow(monsterId);
                    GameEntry.Entity.ShowMonster(new MonsterData(GameEntry.Entity.GenerateSerialId(), monsterData) );
                }
            }
        }

        protected void GenerateAircraftByType(int monsterCount, int monsterId)
        {
            if (monsterCount > 0)
            {
                for (int a = 0; a < monsterCount; a++)
                {
                    DRMonster monsterData =
                        GameEntry.DataTable.GetDataTable<DRMonster>().GetDataRow(monsterId);
                    // Each aircraft gets its own random flying spawn point.
                    AircraftData aircraftData = new AircraftData(GameEntry.Entity.GenerateSerialId(), monsterData)
                    {
                        Position = BornPointUtility.GetRandomFlyPoint()
                    };
                    GameEntry.Entity.ShowAircraft(aircraftData);
                }
            }
        }

        protected void GenerateBossByType(int monsterCount,int monsterId,bool isNeedTooltip = true)
        {
            if (monsterCount > 0)
            {
                DRBoss bossData =GameEntry.DataTable.GetDataTable<DRBoss>().GetDataRow(monsterId);
                // Writes the flag onto the shared table row before the loop, so all bosses spawned
                // here read the same value, and it stays on the row for later spawns of this id
                // until set again.
                bossData.IsNeedTooltip = isNeedTooltip;
                for (int a = 0; a < monsterCount; a++)
                {
                    GameEntry.Entity.ShowBoss(new BossData(GameEntry.Entity.GenerateSerialId(), bossData));
                }
            }
        }
    }
}
