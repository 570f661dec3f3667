/*
 * Per-frame monster AI: OnUpdate counts down the attack cooldown, looks up the player through the
 * "PlayerId" data node until found, and then, while alive, runs Patrol and, for ground monsters,
 * MoveToNextPos. Patrol switches between chasing or holding near the player and wandering around
 * the spawn point, and TryAttack turns toward the player and fires the Attack trigger. Subclasses
 * call InitAnimatorInfo and SetSpeed first, since the animator and speeds start unset. Damage
 * arrives through OnApplyDamage, which lowers HP, fires the monster info event and triggers Hit or
 * Die.
 */
using GameFramework;
using GameFramework.Event;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 怪物基类。Walks by transform: patrols around its origin, chases the player inside
    /// ViewableRange and attacks inside AttackDistance once every AttackCd seconds.
    /// </summary>
    public class MonsterBase : TargetableObject
    {
        [SerializeField]
        private AbsMonsterData m_MonsterData;

        /// <summary>
        /// 动画组件
        /// </summary>
        protected Animator animator;

        /// <summary>
        /// 出生点，巡逻中心
        /// </summary>
        protected Vector3 originPos;

        /// <summary>
        /// 下一个目标点
        /// </summary>
        protected Vector3 nextPos;

        /// <summary>
        /// 是否在战斗状态
        /// </summary>
        protected bool isInBattleState;

        /// <summary>
        /// Derived from MonsterData.MoveSpeed by SetSpeed; all four stay 0 until it runs, so the
        /// monster cannot move before then.
        /// </summary>
        private float moveSpeed;
        private float rotateSpeed;
        private float acceleration;
        private float animatorSpeed;
        private float currentSpeed;
        private float attackTimer;

        protected AbsMonsterData MonsterData
        {
            get { return m_MonsterData; }
        }

        /// <summary>
        /// 目标玩家，由数据节点 "PlayerId" 查找
        /// </summary>
        public Player TargetPlayer { get; private set; }

        protected Transform PlayerTransform
        {
            get { return TargetPlayer ? TargetPlayer.CachedTransform : null; }
        }

        protected virtual bool IsAircraft => false;

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            m_MonsterData = userData as AbsMonsterData;
            // Origin and first target come from the entity data each time the monster is shown, so
            // a reused monster starts over at its new spawn.
            originPos = m_MonsterData.Position;
            nextPos = originPos;
            CachedTransform.position = originPos;
            isInBattleState = false;
            currentSpeed = 0f;
            attackTimer = 0f;
            TargetPlayer = null;
            GameEntry.Event.Subscribe(PlayerSlowDownEventArgs.EventId, OnSlowDownStageProperty);
        }

        protected override void OnHide(object userData)
        {
            GameEntry.Event.Unsubscribe(PlayerSlowDownEventArgs.EventId, OnSlowDownStageProperty);
            TargetPlayer = null;
            base.OnHide(userData);
        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
            if (attackTimer > 0f)
            {
                attackTimer -= elapseSeconds;
            }
            // Retried every frame until a player is found, and again if the found player is
            // destroyed.
            if (!TargetPlayer)
            {
                FindPlayer();
            }
            if (IsDead)
            {
                return;
            }
            Patrol();
            // 飞行怪物自己插值移动
            if (!IsAircraft)
            {
                MoveToNextPos(elapseSeconds);
            }
        }

        private void FindPlayer()
        {
            var playerId = GameEntry.DataNode.GetData<VarInt>("PlayerId");
            // The node may not be written yet or the entity may not be shown; TargetPlayer then
            // stays null, as it does when the logic is not a Player, and the lookup repeats next
            // frame.
            if (playerId == null || !GameEntry.Entity.HasEntity(playerId.Value))
            {
                return;
            }
            TargetPlayer = GameEntry.Entity.GetEntity(playerId.Value).Logic as Player;
        }

        /// <summary>
        /// 初始化动画状态机，动画事件由T交给本怪物
        /// </summary>
        protected void InitAnimatorInfo<T>() where T : AbsMonsterAnimation
        {
            animator = GetComponentInChildren<Animator>();
            // An existing T on the animator's object is reused, so a second call adds no second
            // component.
            var monsterAnimation = animator.GetComponent<T>();
            if (!monsterAnimation)
            {
                monsterAnimation = animator.gameObject.AddComponent<T>();
            }
            monsterAnimation.Monster = this;
        }

        /// <summary>
        /// 根据速度值设置移动、动画、转向速度与加速度
        /// </summary>
        protected void SetSpeed()
        {
            moveSpeed = AIUtility.CalculateMoveSpeed(MonsterData.MoveSpeed);
            animatorSpeed = AIUtility.CalculateAnimatorSpeed(MonsterData.MoveSpeed);
            rotateSpeed = AIUtility.CalculateRotateSpeed(MonsterData.MoveSpeed);
            acceleration = AIUtility.CalculateAcceleration(MonsterData.MoveSpeed);
        }

        /// <summary>
        /// 巡逻：视野内追击玩家，否则回到出生点附近巡逻
        /// </summary>
        protected virtual void Patrol()
        {
            if (IsDead || PlayerTransform == null)
            {
                return;
            }
            float distance = Vector3.Distance(CachedTransform.position, PlayerTransform.position);
            // With ViewableRange 20 and AttackDistance 3, a player 10 away is chased, one 2 away
            // makes the monster stand and attack, and one 25 away ends the chase.
            if (distance < MonsterData.ViewableRange)
            {
                isInBattleState = true;
                // 攻击距离内原地攻击
                nextPos = distance <= MonsterData.AttackDistance ? CachedTransform.position : PlayerTransform.position;
                TryAttack();
            }
            else
            {
                ReturnToPatrol();
            }
        }

        protected virtual void ReturnToPatrol()
        {
            // The first frame out of view only sends the monster home; random wandering starts on
            // later frames.
            if (isInBattleState)
            {
                isInBattleState = false;
                nextPos = originPos;
                return;
            }
            if (Vector3.Distance(CachedTransform.position, nextPos) < MonsterData.PatrolMinDeviation || HitCollider())
            {
                // Each axis gets an integer from -100 to 100 scaled by ActiveRange/100, so with
                // ActiveRange 10 a roll of (50, -100) targets origin + (5, 0, -10); a new point is
                // picked once the last is within PatrolMinDeviation or the way is blocked.
                nextPos = originPos + new Vector3(Random.Range(-100, 101), 0, Random.Range(-100, 101)) * (MonsterData.ActiveRange / 100f);
            }
        }

        /// <summary>
        /// 前方是否有建筑
        /// </summary>
        protected virtual bool HitCollider()
        {
            // Tests a 0.5-radius sphere one unit up and one unit ahead of the monster, against the
            // building layer only.
            return Physics.OverlapSphere(CachedTransform.position + Vector3.up + CachedTransform.forward, 0.5f,
                1 << Constant.Layer.BuildingLayer).Length > 0;
        }

        /// <summary>
        /// 玩家在攻击距离内
        /// </summary>
        public bool IsPlayerInAttackRange()
        {
            return PlayerTransform != null &&
                   Vector3.Distance(CachedTransform.position, PlayerTransform.position) <= MonsterData.AttackDistance;
        }

        /// <summary>
        /// 尝试攻击，冷却时间为AttackCd
        /// </summary>
        protected void TryAttack()
        {
            if (attackTimer > 0f || TargetPlayer == null || TargetPlayer.IsDead || !IsPlayerInAttackRange())
            {
                return;
            }
            // The cooldown starts when the attack is triggered, so AttackCd 2 allows the next
            // attempt two seconds of game time later.
            attackTimer = MonsterData.AttackCd;
            Vector3 lookPos = PlayerTransform.position;
            lookPos.y = CachedTransform.position.y;
            CachedTransform.LookAt(lookPos);
            if (animator != null)
            {
                animator.SetTrigger("Attack");
            }
            OnTryAttack();
        }

        protected virtual void OnTryAttack()
        {
        }

        private void MoveToNextPos(float elapseSeconds)
        {
            Vector3 target = nextPos;
            target.y = CachedTransform.position.y;
            Vector3 offset = target - CachedTransform.position;
            float distance = offset.magnitude;
            // Within 0.05 units the monster counts as arrived: speed resets and the walk animation
            // stops.
            if (distance < 0.05f)
            {
                currentSpeed = 0f;
                animator.SetFloat("MoveSpeed", 0f);
                return;
            }
            // 按转向速度转向目标，按加速度加速到移动速度
            Vector3 forward = Vector3.Lerp(CachedTransform.forward, offset.normalized, Mathf.Clamp(rotateSpeed * elapseSeconds / 180f, 0f, 1f));
            CachedTransform.LookAt(CachedTransform.position + forward);
            currentSpeed = Mathf.Clamp(currentSpeed + acceleration * elapseSeconds, 0f, moveSpeed);
            // Movement follows the direct offset rather than the facing, and each step is capped
            // at the remaining distance so the target is not overshot; with acceleration 10 and
            // moveSpeed 5, full speed comes after 0.5 s.
            CachedTransform.position += offset.normalized * Mathf.Clamp(currentSpeed * elapseSeconds, 0f, distance);
            animator.SetFloat("MoveSpeed", animatorSpeed);
        }

        /// <summary>
        /// 发送怪物信息改变事件
        /// </summary>
        protected void SendHpChangeEvent()
        {
            MonsterInfoChangeEventArgs ne = ReferencePool.Acquire<MonsterInfoChangeEventArgs>();
            // HP is sent both as a ratio and as text such as "30/100"; GameForm shows the name and
            // that text.
            ne.Fill(MonsterData.Name, MonsterData.HPRatio, MonsterData.HP + "/" + MonsterData.MaxHP, MonsterData.HeadName);
            GameEntry.Event.Fire(this, ne);
        }

        protected virtual void OnSlowDownStageProperty(object sender, GameEventArgs e)
        {
        }

        public override ImpactData GetImpactData()
        {
            return new ImpactData(MonsterData.Camp, MonsterData.HP, MonsterData.AttackPower, MonsterData.Defense);
        }

        public override void OnApplyDamage(Entity attacker, int damageHp, bool isPlayAnimation)
        {
            // HP drops by the full damage, and then IsDead from the base class decides between
            // death and a hit reaction.
            MonsterData.HP -= damageHp;
            isInBattleState = true;
            SendHpChangeEvent();
            AIUtility.ShowHitEffect(CachedTransform.position);
            if (IsDead)
            {
                OnDead(attacker);
            }
            else if (animator != null)
            {
                animator.SetTrigger("Hit");
            }
        }

        protected override void OnDead(Entity attacker)
        {
            base.OnDead(attacker);
            if (animator != null)
            {
                animator.SetTrigger("Die");
            }
        }
    }
}
