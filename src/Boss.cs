/*
 * Runs a boss enemy that shows a tooltip and spawns a stage property once per appearance. It can
 * also cast a single skill that boosts its own stats. In Survival mode or the free app, the
 * tooltip fires when the player comes within 10 units; in other modes it fires on the air drop
 * event instead. OnShow subscribes to the air drop event and OnHide removes that subscription. The
 * game mode is read once in OnShow, and both tooltip paths check it.
 */
using GameFramework;
using GameFramework.DataTable;
using GameFramework.Event;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    public class Boss : MonsterBase
    {
        /// <summary>
        /// Set once the skill is cast, so each appearance casts at most one skill.
        /// </summary>
        private bool _isSkilled = false;
        private bool isTooltiped;
        private GameMode currentGameMode;

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            _isSkilled = false;
            isTooltiped = false;
            InitAnimatorInfo<BossAnimation>();
            SetSpeed();
            RegisterGameEvent();
            currentGameMode = (GameMode)GameEntry.DataNode.GetData<VarInt>("GameMode").Value;
        }

        protected override void OnHide(object userData)
        {
            base.OnHide(userData);
            UnRegisterGameEvent();
        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
            // isTooltiped stops the tooltip and property spawn from repeating. OnShow resets it.
            if (!isTooltiped && MonsterData.IsNeedTooltip)
            {
                if (currentGameMode == GameMode.Survival || GameEntry.Ad.IsFreeApp)
                {
                    if (Vector3.Distance(BornPointUtility.PlayerPosition, CachedTransform.position) <= 10f)
                    {
                        var data = (BossData)MonsterData;
                        if (data != null)
                        {
                            UiToolTipUtility.ShowTooltip(this,
                                data.Tooltip,
                                20f);
                            GenerateStageProperty(data.StagePropertyType);
                            isTooltiped = true;
                        }
                    }
                }
            }
        }

        private void GenerateStageProperty(int stagePropertyId)
        {
            // Looks up the table row by id and spawns a stage property entity built from it.
            var stagePropertyData = GameEntry.DataTable.GetDataTable<DRStageProperty>().GetDataRow(stagePropertyId);
            GameEntry.Entity.ShowStageProperty(new StagePropertyData(GameEntry.Entity.GenerateSerialId(),
                stagePropertyData));
        }

        protected override void OnTryAttack()
        {
            // Integer Random.Range returns 0 to 99, so values 0 through 10 pass, an 11 percent
            // chance per call.
            if (!_isSkilled && Random.Range(0, 100) <= 10)
            {
                OnSkill();
            }
        }

        private void OnSkill()
        {
            _isSkilled = true;
            animator.SetTrigger("Skill1");
            IDataTable<DRBossSkill> dt = GameEntry.DataTable.GetDataTable<DRBossSkill>();
            var data = (BossData)MonsterData;
            if (data != null)
            {
                DRBossSkill skillInfo = dt.GetDataRow(data.SkillId);
                var skillData = new BossSkillData(GameEntry.Entity.GenerateSerialId(), skillInfo,
                    CachedTransform.position) { Parent = transform };
                GameEntry.Entity.ShowBossSkill(skillData);
                switch (skillInfo.BossSkillType)
                {
                    case BossSkillType.AttackPowerAddPercent50:
                        // Example: attack power 40 becomes 60, with any fraction dropped by the
                        // int cast.
                        MonsterData.AttackPower = (int)(MonsterData.AttackPower * 1.5f);
                        break;

                    case BossSkillType.Defense:
                        MonsterData.Defense = MonsterData.Defense * 2;
                        break;

                    case BossSkillType.HpAddPercent150:
                        // The added amount is 1.5 times the current max. Max HP 100 becomes 250,
                        // and current HP also rises by 150.
                        int hp = (int)(MonsterData.MaxHP * 1.5f);
                        MonsterData.MaxHP += hp;
                        MonsterData.HP += hp;
                        // HP changed here, so an HP change event is sent.
                        SendHpChangeEvent();
                        break;

                    case BossSkillType.SpeedPercent120:
                        // Move speed is multiplied by 2.2, e.g. 5 becomes 11, and SetSpeed is
                        // called after the change as in OnShow.
                        MonsterData.MoveSpeed = MonsterData.MoveSpeed * 2.2f;
                        SetSpeed();
                        break;
                }
                GameEntry.Sound.PlaySoundWav(14, this, null);
                UiToolTipUtility.ShowTooltip(this, "Boss释放技能,效果是:" + skillInfo.Description, 5f);
            }
            else
            {
                Log.Warning("当前Boss-{0}数据信息转换失败", gameObject.name);
            }
        }

        private void RegisterGameEvent()
        {
            GameEntry.Event.Subscribe(AirDropEventArgs.EventId, OnAirDropEvent);
        }

        private void UnRegisterGameEvent()
        {
            GameEntry.Event.Unsubscribe(AirDropEventArgs.EventId, OnAirDropEvent);
        }

        void OnAirDropEvent(object sender, GameEventArgs e)
        {
            var ne = e as AirDropEventArgs;
            if (ne == null)
            {
                return;
            }
            // This path covers only the modes that the distance check in OnUpdate skips, so each
            // mode has one trigger.
            if (currentGameMode == GameMode.Survival || GameEntry.Ad.IsFreeApp)
            {
                return;
            }
            if (!isTooltiped && MonsterData.IsNeedTooltip)
            {
                var data = (BossData)MonsterData;
                if (data != null)
                {
                    UiToolTipUtility.ShowTooltip(this,
                        data.Tooltip,
                        20f);
                    GenerateStageProperty(data.StagePropertyType);
                    isTooltiped = true;
                }
            }
        }

        protected override void OnSlowDownStageProperty(object sender, GameEventArgs e)
        {
            var data = (BossData)MonsterData;
            if (data == null)
            {
                return;
            }
            // Only a boss whose SkillId is 20004 reacts. Its speed is divided by 3, e.g. 6 becomes
            // 2.
            if (data.SkillId != 20004)
            {
                return;
            }
            MonsterData.MoveSpeed /= 3;
            SetSpeed();
        }

        protected override bool HitCollider()
        {
            Debug.DrawRay(CachedTransform.position, (CachedTransform.forward + new Vector3(0, 0.3f, 0)) * 0.8f * 2f, Color.red);
            // Casts 1.6 units along the facing tilted up by 0.3 and tests only the building layer.
            // DrawRay draws the same ray for the scene view.
            return Physics.Raycast(CachedTransform.position, CachedTransform.forward + new Vector3(0, 0.3f, 0), 0.8f * 2f,
                1 << Constant.Layer.BuildingLayer);
        }
    }
}
