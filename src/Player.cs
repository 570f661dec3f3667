/*
 * Runs the player character entity. OnShow reads its PlayerData, resets all movement flags, caches
 * child objects (animator, aircraft animators, particle systems, engines, sight points, body
 * renderers) and subscribes to game events; OnHide resets jump gravity and unsubscribes. Each
 * update, unless deforming, casts a sight ray at monsters, fetches the joystick and sets its axis
 * speeds from the fly state, sets the jump button's gravity and uses a capsule ground check to end
 * a jump or a flight. Input arrives as framework events that set animator triggers, gated by
 * IsJump and by the current state of animator layer 1. Damage, relife and the HP buff change
 * PlayerData HP and each fires an HP-change event, and death leads either to game over or to a
 * revive prompt.
 */
using UnityGameFramework.Runtime;
using GameFramework;
using GameFramework.Event;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 玩家
    /// </summary>
    public class Player : TargetableObject
    {
        /// <summary>
        /// 数据
        /// </summary>
        private PlayerData playerData;

        /// <summary>
        /// 是否飞行
        /// </summary>
        protected bool IsFly { get; private set; }

        /// <summary>
        /// 是否跳跃
        /// </summary>
        protected bool IsJump { get; private set; }

        /// <summary>
        /// 角色控制器
        /// </summary>
        private CharacterController characterController;

        /// <summary>
        /// 是否变形
        /// </summary>
        private bool isDeforming;
        /// <summary>
        /// 是否获得摇杆组件
        /// </summary>
        private bool _isGetJoystic;
        /// <summary>
        /// 是否在变形状态
        /// </summary>
        private bool isInDeformingState;

        /// <summary>
        /// 动画组件
        /// </summary>
        [SerializeField]
        private Animator animator;

        /// <summary>
        /// 角色战具动画
        /// </summary>
        [SerializeField]
        public Animator playerAircraftBody;
        /// <summary>
        /// 角色战具动画
        /// </summary>
        [SerializeField]
        public Animator playerAircraftBody2;
        /// <summary>
        /// 闪电雷达
        /// </summary>
        [SerializeField]
        private ParticleSystem[] skill1ParticleSystems;
        /// <summary>
        /// 风暴雷达
        /// </summary>
        [SerializeField]
        private ParticleSystem[] skill2ParticleSystems;
        /// <summary>
        /// Replaced in OnShow by the first child that has a ParticleScaler; EnabledWeaponEffect
        /// switches it on or off and does nothing if it is missing.
        /// </summary>
        [SerializeField]
        private GameObject weaponEffect;

        private WeaponPoint[] weaponPoint;

        /// <summary>
        /// 跳跃按钮
        /// </summary>
        private ETCButton jumpBtn;

        /// <summary>
        /// 摇杆
        /// </summary>
        private ETCJoystick etcJoystick;

        /// <summary>
        /// 开始升降检查
        /// </summary>
        private int checkJumpCount;

        /// <summary>
        /// 子弹数据
        /// </summary>

        private BulletData bulletData;

        /// <summary>
        /// 舞台属性类型
        /// </summary>
        StagePropertyType stagePropertyType;

        /// <summary>
        /// 引擎
        /// </summary>
        PlayerEngine[] playerEngine;

        /// <summary>
        /// Jump button axis gravity used on the ground, while flying in mode 1, and when the entity
        /// is shown or hidden; 0 is used instead while deforming or while flying in any other mode.
        /// </summary>
        private const float normalGravity = 10f;

        /// <summary>
        /// 当前飞行模式
        /// </summary>
        public int flyIndex { get; private set; }

        /// <summary>
        /// Every flag is reset here so that an entity shown again starts grounded, not flying, not
        /// deforming and in fly mode 0. InitAnimatorInfo must run before anything that reads the
        /// animator, and events are subscribed before the first HP-change event is fired.
        /// </summary>
        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            // userData must be a PlayerData, otherwise the cast throws InvalidCastException.
            playerData = (PlayerData)userData;

            // Makes OnUpdate look up the joystick again on its next pass.
            _isGetJoystic = false;
            // 设置舞台属性
            stagePropertyType = StagePropertyType.None;
            flyIndex = 0;

            CachedTransform.localPosition = playerData.Position;

            // Reuses an existing CharacterController or adds one; IsGrounded and WaitToDie both
            // depend on it.
            characterController = gameObject.GetOrAddComponent<CharacterController>();
            //角色控制器的碰撞组件开启。
            characterController.enabled = true;

            isDeforming = false;

            isInDeformingState = false;

            IsFly = false;

            IsJump = false;

            InitAnimatorInfo();
            RegistGameEvent();
            FirePlayerHpChangeEvent();

            // Moves the first ProjectorShadowDummy child onto the projector layer and doubles its
            // scale; this throws NullReferenceException if no child has that component.
            GetComponentInChildren<ProjectorShadowDummy>().gameObject.layer = Constant.Layer.GlobalProjectorLayer;
            GetComponentInChildren<ProjectorShadowDummy>().transform.localScale = Vector3.one * 2;

            // These overwrite the serialized arrays. Each path must exist under this transform, or
            // Find returns null and the call that follows throws.
            skill1ParticleSystems = transform.Find("Effects/Skill1").GetComponentsInChildren<ParticleSystem>();
            skill2ParticleSystems = transform.Find("Effects/Skill2").GetComponentsInChildren<ParticleSystem>();
            weaponEffect = transform.GetComponentInChildren<ParticleScaler>().gameObject;
            // Passing true includes inactive children, so engines that start hidden are still
            // collected and can be switched on later.
            playerEngine = transform.GetComponentsInChildren<PlayerEngine>(true);

            weaponPoint = GetComponentsInChildren<WeaponPoint>();

            // OnUpdate reads the positions of both transforms every frame, so a model without
            // SightStart or SightEnd fails there.
            sightStartTransform = CachedTransform.Find("SightStart");
            sightEndTransform = CachedTransform.Find("SightEnd");

            // Each slot i takes the SkinnedMeshRenderer on the same object as the i-th PlayerBody.
            var bodyMeshRenderers = GetComponentsInChildren<PlayerBody>();
            BodyMeshRenderers = new SkinnedMeshRenderer[bodyMeshRenderers.Length];
            for (int i = 0; i < bodyMeshRenderers.Length; i++)
            {
                BodyMeshRenderers[i] = bodyMeshRenderers[i].GetComponent<SkinnedMeshRenderer>();
            }

            // This only gives the ray a starting value; OnUpdate sets a new origin and direction
            // before every raycast.
            ray = new Ray(sightStartTransform.position, sightEndTransform.position - sightStartTransform.position);

            // flyIndex was reset to 0 above, and EnabledPlayerEngine only toggles engines in mode
            // 2, so this call changes nothing at this point.
            EnabledPlayerEngine(false);

            GetAndSetJumpGravity(normalGravity);

            EnabledNormalPerspective(true);
            // Registers this player with the native message receiver.
            PublicComponentCenter.NativeMsgReceiver.SetPlayer(this);
        }

        /// <summary>
        /// Gravity is reset while jumpBtn is still cached. Unsubscribing before base.OnHide means
        /// no player event reaches the entity once it is hidden.
        /// </summary>
        protected override void OnHide(object userData)
        {
            GetAndSetJumpGravity(normalGravity);
            playerData = null;
            _isGetJoystic = false;
            characterController = null;
            UnRegistGameEvent();
            base.OnHide(userData);
        }
        /// <summary>
        /// 开始变形
        /// </summary>
        public void StartDeform()
        {
            // While this flag is set, OnUpdate skips the sight ray, joystick, gravity and ground
            // logic, and only holds the jump axis gravity at 0.
            isDeforming = true;
        }
        /// <summary>
        /// 结束变形
        /// </summary>
        public void EndDeform()
        {
            isDeforming = false;
        }
        /// <summary>
        /// 在变形状态
        /// </summary>
        public void OnDeformState()
        {
            isInDeformingState = true;
        }
        /// <summary>
        /// 不在变形状态
        /// </summary>
        public void UnDeformState()
        {
            isInDeformingState = false;
        }

        /// <summary>
        /// Camera follow state: OnUpdate moves the camera toward cameraTargetPosition only while
        /// isStartFollow is set and the joystick has been found.
        /// </summary>
        private bool isStartFollow = false;
        private Vector3 cameraTargetPosition;
        private float cameraFollowTimer;

        private float followDistance;
        private float followHeight;

        /// <summary>
        /// Sight ray fields. The ray is rebuilt every frame from the two child transforms, and hit
        /// receives the raycast result.
        /// </summary>
        private Transform sightStartTransform, sightEndTransform;
        private Ray ray;
        private RaycastHit hit;

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
            if (isStartFollow && _isGetJoystic)
            {
                // The timer is the Lerp t value and grows by elapsed time, so t reaches 1 after
                // about one second. At 60 fps that is about 60 frames of 0.0167 each. Because each
                // step starts from the camera's current position, the motion also eases in.
                // Following stops once the camera is within 0.1 units of the target.
                cameraFollowTimer += elapseSeconds;
                Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, cameraTargetPosition, cameraFollowTimer);
                if (Vector3.Distance(Camera.main.transform.position, cameraTargetPosition) < .1f)
                {
                    cameraFollowTimer = 0;
                    isStartFollow = false;
                }
            }

            if (isDeforming)
            {
                // Deforming only holds the jump axis gravity at 0; none of the movement or ground
                // handling below runs.
                jumpBtn.axis.gravity = 0;
            }
            else//如果没有处于战具变形状态
            {
                ray.origin = sightStartTransform.position;
                ray.direction = sightEndTransform.position - sightStartTransform.position;
                // Casts up to 1000 units against the monster layer only (mask 1 << layer). A hit
                // makes the monster's position the sight point; otherwise the sight point is
                // SightEnd.
                if (Physics.Raycast(ray, out hit, 1000, 1 << Constant.Layer.MonsterLayer))
                {
                    BornPointUtility.SetSightPoint(hit.collider.transform.position);
                }
                else
                {
                    BornPointUtility.SetSightPoint(sightEndTransform.position);
                }
                BornPointUtility.SetPlayerPosition(CachedTransform.position);

                // The joystick lookup is repeated each frame until it succeeds. After that, axisX
                // speed is the rotate speed and axisY speed is the forward speed.
                if (!_isGetJoystic)
                {
                    //获取摇杆
                    this.etcJoystick = ETCInput.GetControlJoystick("Joystick");
                    if (this.etcJoystick != null)//遥杆是否为空
                    {
                        this.etcJoystick.axisX.speed = playerData.RotateSpeed;
                        this.etcJoystick.axisY.speed = playerData.MoveSpeed;
                        _isGetJoystic = true;
                    }

                }
                else if (IsCantMove)
                {
                    // Forward speed drops to 0 while layer 1 is in an attack or skill state, so
                    // the joystick cannot move the player mid-attack.
                    etcJoystick.axisY.speed = 0;
                }
                else
                {
                    // Flying uses FlyMoveSpeed and walking uses MoveSpeed; this is set again every
                    // frame, so a change to the fly state takes effect on the next update.
                    etcJoystick.axisY.speed = IsFly ? playerData.FlyMoveSpeed : playerData.MoveSpeed;
                }

                SetMoveSpeedValue();

                if (jumpBtn != null)
                {
                    // Gravity is chosen from the fly state. Walking, and flying in mode 1, get
                    // normalGravity. Flying in any other mode gets 0; for example, with flyIndex 2
                    // and IsFly true the gravity is 0.
                    if (IsFly)
                    {
                        if (flyIndex == 1)
                        {
                            jumpBtn.axis.gravity = normalGravity;
                        }
                        else
                        {
                            jumpBtn.axis.gravity = 0;
                        }
                    }
                    else
                    {
                        jumpBtn.axis.gravity = normalGravity;
                    }
                }
                else
                {
                    // With no jump button cached yet, GetAndSetJumpGravity tries to fetch it again
                    // every frame.
                    GetAndSetJumpGravity(normalGravity);
                }

                //This will return true if the player your controlling is grounded
                if (IsGrounded())//如果角色控制器的脚底碰到触发器中，则返回true
                {

                    if (IsJump)
                    {
                        // OnPlayerJump sets the counter to 0. The first grounded update raises it
                        // to 1 and returns, and the second raises it to 2 and returns. Only the
                        // third grounded update ends the jump, so a jump that has just started is
                        // not cancelled by the ground it leaves from.
                        if (checkJumpCount <= 1)
                        {
                            checkJumpCount++;
                            return;
                        }

                        // Landing while flying clears both flags, reports flight over, plays
                        // FlyToDown and hides the current aircraft.
                        if (IsFly)
                        {
                            IsFly = false;
                            IsJump = false;

                            SendFlyingToGroundEvent(false);
                            InternalSetTrigger("FlyToDown", 2);

                            HidePlayerAircraft();
                        }
                        else
                        {
                            // Landing from a plain jump reports grounded and returns layer 2 to
                            // Base if it sits in Down.
                            IsJump = false;
                            SendIsGroundEvent(false);
                            ChangeGroundState();
                        }
                        checkJumpCount = 0;
                    }
                    else if (!IsFly && !animator.IsInTransition(2))// 如果没有飞行 并且飞行层没有过渡状态
                    {
                        // Cleanup on the ground when not jumping or flying and layer 2 is not in a
                        // transition. A leftover Fly or Fly2 state is sent to FlyToDown, and Down
                        // or Grounded goes to ChangeGroundState.
                        if (animator.GetCurrentAnimatorStateInfo(2).IsName("Fly") || animator.GetCurrentAnimatorStateInfo(2).IsName("Fly2"))
                        {
                            animator.SetTrigger("FlyToDown");
                        }
                        else if (animator.GetCurrentAnimatorStateInfo(2).IsName("Down") || animator.GetCurrentAnimatorStateInfo(2).IsName("Grounded"))
                        {
                            ChangeGroundState();
                        }
                    }
                }

            }
        }

        /// <summary>
        /// 发射子弹
        /// </summary>
        public virtual void Shoot()
        {
            // Plays on whichever aircraft animator playerAircraftBody currently refers to;
            // OnPlayerFly switches it between FlyRing and FlyRing2.
            playerAircraftBody.Play("SteelAttack");
        }
        private void OnReturnToMenu(object sender, GameEventArgs e)
        {
            HideEntitySafe();
        }

        private void OnGameRestart(object sender, GameEventArgs e)
        {
            HideEntitySafe();
        }

        private void OnGameOver(object sender, GameEventArgs e)
        {
            // Also subscribed to GameSuccessEventArgs, so both game over and game success move the
            // player to (0, 1, 0).
            CachedTransform.position = Vector3.up;
        }

        private void OnOpenUiFormSuccess(object sender, GameEventArgs e)
        {
            // A direct cast throws on a different event type rather than giving null. The form is
            // handled only when its UserData has this class's exact type, which is what
            // OnApplyDamage passes when it opens the revive prompt.
            OpenUIFormSuccessEventArgs ne = (OpenUIFormSuccessEventArgs)e;
            if (ne == null || ne.UserData == null || ne.UserData.GetType() != GetType())
            {
                return;
            }
            if (ne.UIForm.Logic.GetType() == typeof(TipsSmallForm))
            {
                (ne.UIForm.Logic as TipsSmallForm).Refresh("再给我一次<color=cyan>机会</color>！", "原地复活", () =>
                {
                    GameEntry.Ad.ShowRewardedVideoAd("Setting.ReLife");
                }, () => {
                    GameEntry.Event.Fire(this, ReferencePool.Acquire<GameOverEventArgs>());
                });
                GameEntry.Platform.SetReLifeState(false);
            }
        }

        /// <summary>
        /// 响应跳跃事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPlayerJump(object sender, GameEventArgs e)
        {
            // A second jump request while already jumping is ignored.
            if (IsJump)
            {
                return;
            }

            IsJump = true;
            InternalSetTrigger("Jump");
            // Restarts the grounded-frame count that OnUpdate waits on before it ends the jump.
            checkJumpCount = 0;
            // FireNow delivers the event immediately instead of queueing it for the next
            // event-pool update, as Fire does.
            SendIsGroundEvent(true);
            // The jump button is fetched on the first jump if OnShow did not find it.
            GetEtcBtn(ref jumpBtn, "JumpBtn");
        }

        private void OnPlayerFly(object sender, GameEventArgs e)
        {

            // The null check only catches a null e; an argument of another type throws at the
            // cast.
            var ne = (PlayerFlyEventArgs)e;
            if (ne == null)
            {
                return;
            }
            // The mode is stored first, so the aircraft lookup, the trigger choice,
            // SendFlyingToGroundEvent and HidePlayerAircraft all use the new value. Any value
            // other than 1 or 2 leaves playerAircraftBody unchanged.
            flyIndex = ne.FlyIndex;
            if (flyIndex == 1)
            {
                playerAircraftBody = animator.transform.parent.Find("FlyRing/Body").GetComponent<Animator>();
            }
            else if (flyIndex == 2)
            {
                playerAircraftBody = animator.transform.parent.Find("FlyRing2/Body").GetComponent<Animator>();
            }
            if (IsJump)
            {
                // During a jump, flight toggles only in the air; a grounded request just tries to
                // return layer 2 to Base. For example, with IsFly false and flyIndex 2, a mid-air
                // request sets IsFly and plays Fly2.
                if (!IsGrounded())
                {
                    IsFly = !IsFly;
                    if (IsFly)
                    {
                        SendFlyingToGroundEvent(true);
                        if (flyIndex == 1)
                        {
                            InternalSetTrigger("Fly");
                        }
                        else if (flyIndex == 2)
                        {
                            InternalSetTrigger("Fly2");
                        }
                    }
                    else
                    {
                        // No flying-to-ground event is fired on this path. Since IsFly is now
                        // false, the landing is later handled as a plain jump in OnUpdate.
                        InternalSetTrigger("Down");
                        HidePlayerAircraft();
                    }
                }
                else
                {
                    ChangeGroundState();
                }
            }
            else
            {
                // Without a jump, flight toggles whether or not the player is grounded.
                IsFly = !IsFly;
                if (IsFly)
                {
                    SendFlyingToGroundEvent(true);
                    if (flyIndex == 1)
                    {
                        InternalSetTrigger("Fly");
                    }
                    else if (flyIndex == 2)
                    {
                        InternalSetTrigger("Fly2");
                    }
                }
                else
                {
                    // When leaving flight from the ground, layer 2 goes through FlyToDown. The
                    // mid-air path above uses Down instead.
                    InternalSetTrigger("FlyToDown");
                    HidePlayerAircraft();
                    SendFlyingToGroundEvent(false);
                }

              
            }

        }

        private void OnPlayerAttack1(object sender, GameEventArgs e)
        {
            // Attack1 is refused during a jump, while layer 1 is in Punch3, Skill1 or Skill2, or
            // while layer 1 is in a transition.
            if (IsJump)
            {
                return;
            }
            if (!IsCanAttack)
            {
                return;
            }
            InternalSetTrigger("Attack1");
        }

        private void OnPlayerAttack2(object sender, GameEventArgs e)
        {
            // Attack2 has no jump or state guard; it always plays the aircraft attack.
            Shoot();
        }

        private void OnPlayerSkill1(object sender, GameEventArgs e)
        {
            if (IsJump)
            {
                return;
            }
            // Unlike IsCanAttack, IsCanSkill does not check for a transition, so a skill can start
            // while layer 1 is blending.
            if (!IsCanSkill)
            {
                return;
            }
            InternalSetTrigger("Skill1");
        }

        private void OnPlayerSkill2(object sender, GameEventArgs e)
        {
            if (IsJump)
            {
                return;
            }
            if (!IsCanSkill)
            {
                return;
            }
            InternalSetTrigger("Skill2");
        }

        private void OnPlayerSkill3(object sender, GameEventArgs e)
        {
            if (IsJump)
            {
                return;
            }
            // Skill3 is guarded only by the jump state.
            InternalSetTrigger("Skill3");
        }

        private void OnPlayerUp(object sender, GameEventArgs e)
        {
            InternalClampPlayerPos(true);
        }

        private void OnPlayerDown(object sender, GameEventArgs e)
        {
            InternalClampPlayerPos(false);
        }

        /// <summary>
        /// 获取动作按钮
        /// </summary>
        /// <param name="button"></param>
        /// <param name="btnName"></param>
        private void GetEtcBtn(ref ETCButton button, string btnName)
        {
            // Lookup happens only while the reference is null; once set, it is kept until OnShow
            // or OnHide.
            if (button == null)
            {
                button = ETCInput.GetControlButton(btnName);
            }
        }

        /// <summary>
        /// 钳制玩家
        /// </summary>
        /// <param name="isUp"></param>
        private void InternalClampPlayerPos(bool isUp)
        {
            // Moves only while flying, by FlySpeed per event with no time scaling, along the
            // transform's local up axis (Translate defaults to Space.Self). Height is then
            // clamped; for example, y 9.5 with FlySpeed 1 and MaxFlyHeight 10 gives 10.5, which is
            // clamped to 10.
            if (!IsFly)
            {
                return;
            }

            if (isUp)
            {
                CachedTransform.Translate(Vector3.up * playerData.FlySpeed);
            }
            else
            {
                CachedTransform.Translate(Vector3.up * -playerData.FlySpeed);
            }

            CachedTransform.position = new Vector3(CachedTransform.position.x, Mathf.Clamp(CachedTransform.position.y, playerData.MinFlyHeight, playerData.MaxFlyHeight), CachedTransform.position.z);
        }

        private void InternalSetTrigger(string trigger, int layer = 1)
        {
            animator.SetTrigger(trigger);
        }
        /// <summary>
        /// 改变地面状态
        /// </summary>
        private void ChangeGroundState()
        {
            // Base is triggered only from Down, and only when layer 2 is not in a transition.
            if (animator.GetCurrentAnimatorStateInfo(2).IsName("Down") && !animator.IsInTransition(2))
            {
                InternalSetTrigger("Base");
            }
        }

        private void FirePlayerHpChangeEvent()
        {
            // Queued with Fire, so listeners receive the starting HP on a later event-pool update,
            // not during OnShow.
            PlayerHpChangeEventArgs ne = ReferencePool.Acquire<PlayerHpChangeEventArgs>();
            ne.Fill(playerData.HP, playerData.MaxHP, playerData.HPRatio);
            GameEntry.Event.Fire(this, ne);
        }

        private void SendIsGroundEvent(bool jump)
        {
            // Sent with true when a jump starts and with false when a jump lands.
            PlayerJumpToGroundEventArgs ne = ReferencePool.Acquire<PlayerJumpToGroundEventArgs>();
            ne.Fill(jump);
            GameEntry.Event.FireNow(this, ne);
        }
        private void SendFlyingToGroundEvent(bool fly)
        {
            PlayerFlyingToGroundEventArgs ne = ReferencePool.Acquire<PlayerFlyingToGroundEventArgs>();
            ne.Fill(fly, flyIndex);
            GameEntry.Event.FireNow(this, ne);
        }

        /// <summary>
        /// 是否无视防御
        /// </summary>
        /// <returns></returns>
        public bool IsIgnoreDefense()
        {
            return stagePropertyType == StagePropertyType.IgnoreDefense;
        }
        /// <summary>
        /// 是否接触地面
        /// </summary>
        /// <returns></returns>
        private bool IsGrounded()
        {
            // The capsule runs from the bounds center down to a point below the pivot. With
            // extents.y 1 and radius 0.5, that point is 1 - 0.5 + 0.1 = 0.6 below the pivot, and
            // its sphere reaches 1.1 below it. Only colliders on the building layer count.
            float halfHeight = characterController.bounds.extents.y;
            Vector3 playerBottomPos = CachedTransform.position;
            playerBottomPos.y -= halfHeight - characterController.radius + 0.1f;
            return Physics.CheckCapsule(characterController.bounds.center, playerBottomPos, characterController.radius, 1 << Constant.Layer.BuildingLayer);
        }
        /// <summary>
        /// 是否不能移动
        /// </summary>
        private bool IsCantMove => animator.GetCurrentAnimatorStateInfo(1).IsName("Attack1") ||
                    animator.GetCurrentAnimatorStateInfo(1).IsName("Punch2") ||
                    animator.GetCurrentAnimatorStateInfo(1).IsName("SwordShow1") ||
                    animator.GetCurrentAnimatorStateInfo(1).IsName("SwordShow2") ||
                    animator.GetCurrentAnimatorStateInfo(1).IsName("SwordShow1") ||
                    animator.GetCurrentAnimatorStateInfo(1).IsName("Skill1") ||
                    animator.GetCurrentAnimatorStateInfo(1).IsName("Skill2") ||
                    animator.GetCurrentAnimatorStateInfo(1).IsName("SwordClose") ||
                    animator.GetCurrentAnimatorStateInfo(1).IsName("Punch3");

        /// <summary>
        /// 是否可以攻击
        /// </summary>
        private bool IsCanAttack => IsCanSkill && !animator.IsInTransition(1);

        /// <summary>
        /// 是否可以使用技能
        /// </summary>
        private bool IsCanSkill => !animator.GetCurrentAnimatorStateInfo(1).IsName("Punch3") &&
            !animator.GetCurrentAnimatorStateInfo(1).IsName("Skill1") && !animator.GetCurrentAnimatorStateInfo(1).IsName("Skill2");

        /// <summary>
        /// 是否可以被攻击
        /// </summary>
        private bool IsCanAttacked => !animator.GetCurrentAnimatorStateInfo(1).IsName("Attack1") &&
                    !animator.GetCurrentAnimatorStateInfo(1).IsName("Punch2") &&
                    !animator.GetCurrentAnimatorStateInfo(1).IsName("Attacked1") &&
                    !animator.GetCurrentAnimatorStateInfo(1).IsName("Attacked2") &&
                    !animator.GetCurrentAnimatorStateInfo(1).IsName("Punch3")
                    && IsCanAttack;


        /// <summary>
        /// 攻击敌人
        /// </summary>
        /// <param name="distance"></param>
        /// <param name="attackedRadius"></param>
        public void AttackedEnemy(float distance, float attackedRadius)
        {
            // Uses no damage force type and a final argument of 0.
            AIUtility.PlayerAttack(this, distance, attackedRadius, DamageForceType.None, 0);
        }

        public override ImpactData GetImpactData()
        {
            // Built from the current PlayerData values on each call, so buffs from AddProperty
            // apply at once.
            return new ImpactData(playerData.Camp, playerData.HP, playerData.AttackPower, playerData.Defense);
        }

        /// <summary>
        /// 被敌人攻击掉血
        /// </summary>
        /// <param name="attacker"></param>
        /// <param name="damageHp"></param>
        /// <param name="isPlayAnimation"></param>
        public override void OnApplyDamage(Entity attacker, int damageHp, bool isPlayAnimation)
        {
            // HP is not clamped, so it can go below zero; the check below treats any value of 0 or
            // less as death.
            playerData.HP -= damageHp;

            if (isPlayAnimation)
            {
                // Random.Range with ints excludes the maximum, so this is 1 or 2, which selects
                // Attacked1 or Attacked2. The trigger is set only when IsCanAttacked allows it.
                var animIndex = UnityEngine.Random.Range(1, 3);
                if (IsCanAttacked)
                {
                    animator.SetTrigger($"Attacked{animIndex}");
                }
            }
            GameEntry.Sound.PlaySoundMp3(3);

            PlayerHpChangeEventArgs ne = ReferencePool.Acquire<PlayerHpChangeEventArgs>();
            ne.Fill(playerData.HP, playerData.MaxHP, playerData.HPRatio);
            GameEntry.Event.FireNow(this, ne);

            // At 0 HP, when relife is not allowed, game over is fired and WaitToDie hides the
            // entity after landing. Otherwise relife is marked used and the revive prompt opens
            // with this player as user data, which OnOpenUiFormSuccess matches. OnDead runs in
            // both cases.
            if (playerData.HP <= 0)
            {
                if (!GameEntry.Platform.IsAllowReLife)
                {
                    GameEntry.Event.Fire(this, ReferencePool.Acquire<GameOverEventArgs>());
                    StartCoroutine(WaitToDie());
                }
                else
                {
                    GameEntry.Platform.SetReLifeState(false);
                    GameEntry.UI.OpenUIForm(UIFormId.TipsSmallForm, this);

                }

                OnDead(attacker);
            }
        }

        /// <summary>
        /// 原地复活
        /// </summary>
        public void ReLife()
        {
            // HP is refilled to MaxHP, and the ReLife trigger lets the animator leave its death
            // state.
            playerData.HP = playerData.MaxHP;
            PlayerHpChangeEventArgs ne = ReferencePool.Acquire<PlayerHpChangeEventArgs>();
            ne.Fill(playerData.HP, playerData.MaxHP, playerData.HPRatio);
            GameEntry.Event.FireNow(this, ne);
            animator.SetTrigger("ReLife");
        }
        /// <summary>
        /// 血量BUFF
        /// </summary>
        public void HpBuff()
        {
            // At full HP both values double; for example, 100/100 becomes 200/200. Otherwise HP is
            // refilled; for example, 60/100 becomes 100/100.
            if (playerData.HP >= playerData.MaxHP)
            {
                playerData.HP = playerData.MaxHP * 2;
                playerData.MaxHP = playerData.MaxHP * 2;
                PlayerHpChangeEventArgs ne = ReferencePool.Acquire<PlayerHpChangeEventArgs>();
                ne.Fill(playerData.HP, playerData.MaxHP, playerData.HPRatio);
                GameEntry.Event.FireNow(this, ne);
            }
            else
            {
                playerData.HP = playerData.MaxHP;
                PlayerHpChangeEventArgs ne = ReferencePool.Acquire<PlayerHpChangeEventArgs>();
                ne.Fill(playerData.HP, playerData.MaxHP, playerData.HPRatio);
                GameEntry.Event.FireNow(this, ne);
            }
        }
        /// <summary>
        /// 死亡
        /// </summary>
        /// <param name="attacker">Attacker.</param>
        protected override void OnDead(Entity attacker)
        {
            base.OnDead(attacker);
            animator.SetTrigger("Die");
            GameEntry.Sound.PlaySoundMp3(4);
        }
        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="stageProperty"></param>
        public void AddProperty(StagePropertyType stageProperty)
        {
            // The type is stored, but of the cases below only IgnoreDefense is read back, by
            // IsIgnoreDefense. The multipliers compound, so applying the attack buff twice gives 9
            // times the base.
            this.stagePropertyType = stageProperty;

            switch (stageProperty)
            {
                case StagePropertyType.AddAttackPowerPercent300:
                    playerData.AttackPower *= 3;
                    UiToolTipUtility.ShowTooltip(this, "攻击增加300%.", 5f);
                    break;
                case StagePropertyType.AddDefensePercent300:
                    playerData.Defense *= 3;
                    UiToolTipUtility.ShowTooltip(this, "防御增加300%.", 5f);
                    break;
                case StagePropertyType.IgnoreDefense:
                    stagePropertyType = stageProperty;
                    UiToolTipUtility.ShowTooltip(this, "无视敌人防御.", 5f);
                    break;
                case StagePropertyType.SlowDownMoveSpeedPercent300:
                    GameEntry.Event.Fire(this, ReferencePool.Acquire<PlayerSlowDownEventArgs>());
                    UiToolTipUtility.ShowTooltip(this, "目标敌人减速300%.", 5f);
                    break;
                default:
                    break;
            }
            GameEntry.Sound.PlaySoundWav(14);
        }

        IEnumerator WaitToDie()
        {
            // Waits until the character lands before hiding it (the game over was fired at death),
            // and clears the fly flag each frame if the jump button exists.
            while (!IsGrounded())
            {
                if (jumpBtn != null)
                {
                    IsFly = false;
                }
                yield return null;
            }
            // The controller is disabled once the player is on the ground, and the entity is
            // hidden 0.1 seconds later.
            characterController.enabled = false;

            yield return new WaitForSeconds(0.1f);
            HideEntitySafe();
        }

        private void OnTriggerEnter(Collider co)
        {
            // Entering any trigger on the water pool layer fires game over.
            if (co.gameObject.layer == Constant.Layer.WaterPoolLayer)
            {
                GameEntry.Event.Fire(this, ReferencePool.Acquire<GameOverEventArgs>());
            }
        }

        /// <summary>
        /// 动画速度
        /// </summary>
        private void SetMoveSpeedValue()
        {
            if (etcJoystick != null && animator != null)
            {
                // Feeds the joystick's forward axis to the MoveSpeed parameter. The Unity null
                // check below also catches a destroyed joystick and clears the flag, so OnUpdate
                // looks it up again.
                if (IsGrounded())
                {
                    animator.SetFloat("MoveSpeed", etcJoystick.axisY.axisValue);
                }
                else
                {
                    animator.SetFloat("MoveSpeed", etcJoystick.axisY.axisValue);
                }
            }
            else if (!etcJoystick)
            {
                _isGetJoystic = false;
            }
        }
        /// <summary>
        /// 初始化动画状态机信息
        /// </summary>
        private void InitAnimatorInfo()
        {
            // The Model child supplies the animator. PlayerAnimation and the two
            // PlayerAircraftAnimation components are added only the first time. When
            // PlayerAnimation already exists, the aircraft animators keep their current
            // references. Player is reassigned on every show.
            animator = CachedTransform.Find("Model").GetComponent<Animator>();
            var playerAnimation = animator.GetComponent<PlayerAnimation>();
            if (!playerAnimation)
            {
                playerAnimation = animator.gameObject.AddComponent<PlayerAnimation>();
                playerAircraftBody = animator.transform.parent.Find("FlyRing/Body").GetComponent<Animator>();
                playerAircraftBody2 = animator.transform.parent.Find("FlyRing2/Body").GetComponent<Animator>();
                playerAircraftBody.gameObject.AddComponent<PlayerAircraftAnimation>().SetPlayer(this);
                playerAircraftBody2.gameObject.AddComponent<PlayerAircraftAnimation>().SetPlayer(this);
                if (!playerAircraftBody)
                {
                    Log.Warning("翅膀动画为空");
                }
            }
            else
            {
                Log.Info("找到玩家动画组件");
            }
            playerAnimation.Player = this;
        }

        private void ShowParticle(ParticleSystem[] particleSystems, bool isShow)
        {
            // Plays or stops every system in the array; a null array throws.
            for (int i = 0; i < particleSystems.Length; i++)
            {
                if (isShow)
                {
                    particleSystems[i].Play();
                }
                else
                {
                    particleSystems[i].Stop();
                }
            }
        }

        /// <summary>
        /// GameSuccessEventArgs is subscribed by two handlers, so success both moves the player and
        /// hides it. Each pair here must be matched exactly in UnRegistGameEvent.
        /// </summary>
        private void RegistGameEvent()
        {
            GameEntry.Event.Subscribe(PlayerJumpEventArgs.EventId, OnPlayerJump);
            GameEntry.Event.Subscribe(PlayerFlyEventArgs.EventId, OnPlayerFly);
            GameEntry.Event.Subscribe(PlayerAttack1EventArgs.EventId, OnPlayerAttack1);
            GameEntry.Event.Subscribe(PlayerAttack2EventArgs.EventId, OnPlayerAttack2);
            GameEntry.Event.Subscribe(PlayerSkill1EventArgs.EventId, OnPlayerSkill1);
            GameEntry.Event.Subscribe(PlayerSkill2EventArgs.EventId, OnPlayerSkill2);
            GameEntry.Event.Subscribe(PlayerSkill3EventArgs.EventId, OnPlayerSkill3);
            GameEntry.Event.Subscribe(PlayerUpEventArgs.EventId, OnPlayerUp);
            GameEntry.Event.Subscribe(PlayerDownEventArgs.EventId, OnPlayerDown);
            GameEntry.Event.Subscribe(GameOverEventArgs.EventId, OnGameOver);
            GameEntry.Event.Subscribe(GameSuccessEventArgs.EventId, OnGameOver);
            GameEntry.Event.Subscribe(RestartGameEventArgs.EventId, OnGameRestart);
            GameEntry.Event.Subscribe(GameSuccessEventArgs.EventId, OnReturnToMenu);
            GameEntry.Event.Subscribe(OpenUIFormSuccessEventArgs.EventId, OnOpenUiFormSuccess);
        }

        /// <summary>
        /// Mirrors RegistGameEvent pair for pair, so that a hidden entity receives no further
        /// events.
        /// </summary>
        private void UnRegistGameEvent()
        {
            GameEntry.Event.Unsubscribe(PlayerJumpEventArgs.EventId, OnPlayerJump);
            GameEntry.Event.Unsubscribe(PlayerFlyEventArgs.EventId, OnPlayerFly);
            GameEntry.Event.Unsubscribe(PlayerAttack1EventArgs.EventId, OnPlayerAttack1);
            GameEntry.Event.Unsubscribe(PlayerAttack2EventArgs.EventId, OnPlayerAttack2);
            GameEntry.Event.Unsubscribe(PlayerSkill1EventArgs.EventId, OnPlayerSkill1);
            GameEntry.Event.Unsubscribe(PlayerSkill2EventArgs.EventId, OnPlayerSkill2);
            GameEntry.Event.Unsubscribe(PlayerSkill3EventArgs.EventId, OnPlayerSkill3);
            GameEntry.Event.Unsubscribe(PlayerUpEventArgs.EventId, OnPlayerUp);
            GameEntry.Event.Unsubscribe(PlayerDownEventArgs.EventId, OnPlayerDown);
            GameEntry.Event.Unsubscribe(GameOverEventArgs.EventId, OnGameOver);
            GameEntry.Event.Unsubscribe(GameSuccessEventArgs.EventId, OnGameOver);
            GameEntry.Event.Unsubscribe(RestartGameEventArgs.EventId, OnGameRestart);
            GameEntry.Event.Unsubscribe(GameSuccessEventArgs.EventId, OnReturnToMenu);
            GameEntry.Event.Unsubscribe(OpenUIFormSuccessEventArgs.EventId, OnOpenUiFormSuccess);
        }

        public void ShowSkill1Effect(bool isShow)
        {
            ShowParticle(skill1ParticleSystems, isShow);
        }

        public void ShowSkill2Effect(bool isShow)
        {
            ShowParticle(skill2ParticleSystems, isShow);
        }
        /// <summary>
        /// 隐藏身体
        /// </summary>
        public void HideBody()
        {
            ShowBodyInternal(false);
        }
        /// <summary>
        /// 显示身体
        /// </summary>
        public void ShowBody()
        {
            ShowBodyInternal(true);
        }
        /// <summary>
        /// 显示身体
        /// </summary>
        /// <param name="isShow">If set to <c>true</c> is show.</param>
        private void ShowBodyInternal(bool isShow)
        {
            try
            {
                // Toggles every renderer under Model. Engines show when the body hides, but only
                // in fly mode 2. Any exception, such as a missing Model child, is logged as a
                // warning.
                Renderer[] renders = transform.Find("Model").GetComponentsInChildren<Renderer>();

                for (int i = 0; i < renders.Length; i++)
                {
                    renders[i].enabled = isShow;
                }
                EnabledPlayerEngine(!isShow);
                EnabledNormalPerspective(isShow);
            }
            catch (System.Exception ex)
            {
                Log.Warning(ex);
                return;
            }
        }

        private void EnabledPlayerEngine(bool enable)
        {
            // Only fly mode 2 has engines; in other modes this call has no effect.
            if (flyIndex == 2)
            {
                for (int i = 0; i < playerEngine.Length; i++)
                {
                    playerEngine[i].gameObject.SetActive(enable);
                }
            }
        }
        /// <summary>
        /// 隐藏玩家战具
        /// </summary>
        private void HidePlayerAircraft()
        {
            // Mode 1 hides the first aircraft and mode 2 hides the second; mode 0 does nothing.
            if (flyIndex == 1)
            {
                PlayAircraftAnimation("Hide");
            }
            else if (flyIndex == 2)
            {
                PlayAircraftAnimation("Hide2", 2);

            }
        }
        /// <summary>
        /// 启用武器特效
        /// </summary>
        /// <param name="enable"></param>
        public void EnabledWeaponEffect(bool enable)
        {
            // The Unity null check also treats a destroyed effect object as missing.
            if (!weaponEffect)
            {
                return;
            }
            weaponEffect.SetActive(enable);
        }
        /// <summary>
        /// 播放主角演出动画
        /// </summary>
        public void PlayAircraftAnimation(string stateName, int index = 1)
        {
            // Index 1 plays on playerAircraftBody, which OnPlayerFly may have pointed at FlyRing2,
            // and index 2 plays on playerAircraftBody2; any other index plays nothing.
            if (index == 1)
            {
                playerAircraftBody.Play(stateName);
            }
            else if (index == 2)
            {
                playerAircraftBody2.Play(stateName);
            }

        }
        /// <summary>
        /// 获取并设置跳跃按钮重力
        /// </summary>
        /// <param name="gravity"></param>
        private void GetAndSetJumpGravity(float gravity)
        {
            // Fetches the button if needed; gravity is set only when the button exists, so before
            // the UI loads this does nothing.
            GetEtcBtn(ref jumpBtn, "JumpBtn");
            if (jumpBtn != null)
            {
                jumpBtn.axis.gravity = gravity;
            }
        }

        /// <summary>
        /// 启用普通模式
        /// </summary>
        /// <param name="isNormal"></param>
        private void EnabledNormalPerspective(bool isNormal)
        {
        }

        /// <summary>
        /// Filled in OnShow with one renderer per PlayerBody child.
        /// </summary>
        public UnityEngine.SkinnedMeshRenderer[] BodyMeshRenderers { get; private set; }
    }
}
