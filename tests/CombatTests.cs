/*
 * Drives the game through a GameSession that runs fixed-step frames and invokes UI and
 * animation-event methods by object path, then checks combat rules end to end. Every test starts
 * from the menu through StartLevel, then moves objects directly and reads the results from entity
 * impact data, animator triggers and played states, and HUD text. Private members of MonsterBase
 * (the HitCollider check and the MonsterData property) are reached by reflection, so sight and
 * live data can be checked without public accessors. Extra bosses and pickups are shown with fresh
 * serial ids beside whatever the level already spawned.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;
using Xunit;
using GameEntry = DeformedSteelSpider.GameEntry;

namespace DeformedSteelSpider.Tests
{
    public class CombatTests
    {
        // Menu -> level button -> in-game form with the player shown (standing on the launcher's ground).
        private static Player StartLevel(GameSession s, int level = 1)
        {
            s.WaitUntil(() => s.Find<MenuForm>("MenuForm") != null);
            s.Call("MenuForm", "OnStartGameBtnClick");
            s.WaitUntil(() => s.Find<LevelForm>("LevelForm") != null);
            // The level number goes to the button handler as its string argument, the same way a
            // typed call command passes ARG.
            s.Call("LevelForm", "OnLevelBtnClick", level.ToString());
            // Waiting for at least one Monster as well as the form means the level's spawning has
            // run, so OnlyMonster and FindObjectsOfType calls right after this find targets.
            s.WaitUntil(() => s.Find<GameForm>("GameForm") != null && Object.FindObjectsOfType<Monster>().Length > 0);
            // Callers read and overwrite the player's position at once, so a further 0.2 s of
            // frames runs before the player is looked up.
            s.Wait(0.2f);
            return s.Find<Player>("Player");
        }

        /// <summary>
        /// The tests compare this with whole label strings, so the format of the HUD labels is part
        /// of what they pin down.
        /// </summary>
        private static string HudText(GameSession s, string path) => s.Find<Text>(path).text;

        /// <summary>
        /// Hides every monster but the first so that hits, sight and chase checks have one target.
        /// FindObjectsOfType gives no defined order, so which monster survives is arbitrary and the
        /// tests only use values read from it. It throws if no monster exists, which StartLevel
        /// rules out.
        /// </summary>
        private static Monster OnlyMonster()
        {
            Monster[] monsters = Object.FindObjectsOfType<Monster>();
            for (int i = 1; i < monsters.Length; i++) GameEntry.Entity.HideEntity(monsters[i].Entity);
            return monsters[0];
        }

        /// <summary>
        /// The serial id is generated first because the show callback needs it to build the entity
        /// data; the entity is then read back by that id right after the call, with no frame in
        /// between.
        /// </summary>
        private static T Show<T>(System.Action<int> show) where T : Component
        {
            int id = GameEntry.Entity.GenerateSerialId();
            show(id);
            return GameEntry.Entity.GetEntity(id).GetComponent<T>();
        }

        private static Boss ShowBoss(int bossId) => Show<Boss>(id =>
            GameEntry.Entity.ShowBoss(new BossData(id, GameEntry.DataTable.GetDataTable<DRBoss>().GetDataRow(bossId))));

        /// <summary>
        /// Puts the target distance units along the player's facing, at ground height: subtracting
        /// the player's y cancels its height. With the player at (40, 0.375, 0) facing +z and
        /// distance 10 the target lands at (40, 0, 10).
        /// </summary>
        private static void PlaceAhead(Player p, Component target, float distance)
        {
            target.transform.position = p.transform.position + p.transform.forward * distance - Vector3.up * p.transform.position.y;
        }

        // The monster's building check, facing +z, with one wall of that layer at that distance ahead.
        private static bool SeesWallAhead(MonsterBase m, float distance, int layer)
        {
            // Identity rotation makes forward +z, so the wall is placed straight ahead at a known
            // distance.
            m.transform.rotation = Quaternion.identity;
            var wall = new GameObject("Wall") { layer = layer };
            wall.transform.position = m.transform.position + m.transform.forward * distance;
            // A 6 by 6 collider only 0.5 thick, centred at the given distance, so the check
            // answers for that distance alone.
            wall.AddComponent<BoxCollider>().size = new Vector3(6, 6, 0.5f);
            // Calls the private check directly; it throws if MonsterBase has no such instance
            // method.
            bool seen = (bool)typeof(MonsterBase).GetMethod("HitCollider", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m, null);
            // The wall is deactivated rather than left standing, so its collider does not stay in
            // the way of later checks in the same test.
            wall.SetActive(false);
            return seen;
        }

        /// <summary>
        /// Reads the live monster data, which is where boss skills and pickups write their changed
        /// speed, attack, defense and HP.
        /// </summary>
        private static AbsMonsterData Data(MonsterBase m) =>
            (AbsMonsterData)typeof(MonsterBase).GetProperty("MonsterData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m);

        /// <summary>
        /// Checks movement, jumping and both fly modes on one player in one session, so each part
        /// starts from the state the previous part left.
        /// </summary>
        [Fact]
        public void JoystickMovesAndJumpFlyUpDownStayBetweenFlyHeights()
        {
            using (var s = new GameSession())
            {
                Player p = StartLevel(s);
                Animator model = s.Find<Animator>("Player/Model");
                Vector3 start = p.transform.position;
                // A full forward axis held for 1 s should move the mech about 5 units; the range
                // 4.5 to 5.5 allows for frame stepping.
                s.Call("GameForm/Joystick", "SetAxis", "0,1");
                s.Wait(1);
                s.Call("GameForm/Joystick", "SetAxis", "0,0");
                Assert.InRange(Vector3.Distance(start, p.transform.position), 4.5f, 5.5f);

                // The jump button lifts the mech and fires the jump; attacks are refused until it lands on the ground.
                s.Call("GameForm/JumpBtn", "Press");
                // Clicked while airborne; the Jump assertion after it shows this attack set no
                // trigger.
                s.Call("GameForm", "OnAttack1BtnClick");
                s.Wait(0.5f);
                Assert.Equal("Jump", model.LastTrigger);
                Assert.True(p.transform.position.y > 3);
                // Landing is checked by y being exactly 0, with a 5 s limit so a mech that never
                // lands fails instead of hanging.
                s.WaitUntil(() => p.transform.position.y == 0, 5);
                s.Wait(0.1f);
                s.Call("GameForm", "OnAttack1BtnClick");
                s.Wait(0.1f);
                Assert.Equal("Attack1", model.LastTrigger);

                // Fly mode 2 hovers: up and down stay between the fly heights; leaving it, the mech falls and lands.
                s.Call("GameForm/JumpBtn", "Press");
                s.Wait(0.5f);
                s.Call("GameForm", "OnFly2BtnClick");
                s.Wait(0.1f);
                Assert.Equal("Fly2", model.LastTrigger);
                // 150 presses are more than the range needs, so the height stops at the upper fly
                // height of 60; the down presses below likewise stop at 3. The third argument of
                // Assert.Equal is the decimal precision.
                for (int i = 0; i < 150; i++) s.Call("GameForm", "OnUpBtnClick");
                s.Wait(0.5f);
                Assert.Equal(60f, p.transform.position.y, 3);
                for (int i = 0; i < 150; i++) s.Call("GameForm", "OnDownBtnClick");
                s.Wait(0.5f);
                Assert.Equal(3f, p.transform.position.y, 3);
                // Clicking Fly2 again leaves the mode, after which the mech falls and the ring's
                // last played state is checked.
                s.Call("GameForm", "OnFly2BtnClick");
                s.WaitUntil(() => p.transform.position.y == 0, 5);
                Assert.Equal("Hide2", s.Find<Animator>("Player/FlyRing2/Body").PlayedStates.Last());

                // Fly mode 1 keeps gravity: the mech comes down and lands flying, FlyToDown.
                s.Call("GameForm/JumpBtn", "Press");
                s.Wait(0.5f);
                s.Call("GameForm", "OnFly1BtnClick");
                s.Wait(0.1f);
                Assert.Equal("Fly", model.LastTrigger);
                // Fly mode 1 is left by landing itself, so the test waits for the FlyToDown
                // trigger rather than for a height.
                s.WaitUntil(() => model.LastTrigger == "FlyToDown", 5);
                Assert.Equal(0f, p.transform.position.y);
                Assert.Equal("Hide", s.Find<Animator>("Player/FlyRing/Body").PlayedStates.Last());
            }
        }

        /// <summary>
        /// Triggers and effects come first, then damage against one monster and against an armored
        /// boss.
        /// </summary>
        [Fact]
        public void AttacksAndSkillsSetTriggersAndHitsDamageByAttackMinusDefense()
        {
            using (var s = new GameSession())
            {
                Player p = StartLevel(s);
                Animator model = s.Find<Animator>("Player/Model");
                // Each button gets 0.1 s of frames so its trigger is recorded before the next
                // click.
                foreach (string button in new[] { "OnAttack1BtnClick", "OnSkill1BtnClick", "OnSkill2BtnClick", "OnSkill3BtnClick" })
                {
                    s.Call("GameForm", button);
                    s.Wait(0.1f);
                }
                // Triggers must be exactly these four in order, so none of the clicks was refused
                // and nothing else fired.
                Assert.Equal(new[] { "Attack1", "Skill1", "Skill2", "Skill3" }, model.Triggers);
                s.Call("GameForm", "OnAttack2BtnClick");
                s.Wait(0.1f);
                // Attack2 shows on the fly ring's animator as a played state, not as a model
                // trigger.
                Assert.Contains("SteelAttack", s.Find<Animator>("Player/FlyRing/Body").PlayedStates);
                // Animation event methods are called directly instead of waiting for the clip to
                // reach them.
                s.Call("Player/Model", "ShowSkill1Effect");
                Assert.True(s.Find<ParticleSystem>("Player/Effects/Skill1").isPlaying);
                // With Punch3 playing on layer 1 the Attack1 click is refused, which leaves Skill3
                // as the last trigger.
                model.Play("Punch3", 1);
                s.Call("GameForm", "OnAttack1BtnClick");
                s.Wait(0.1f);
                Assert.Equal("Skill3", model.LastTrigger);

                Monster m = OnlyMonster();
                // The sight ray runs from SightStart towards SightEnd and stops at the first monster.
                p.transform.position = new Vector3(40, 0.375f, 0);
                p.transform.rotation = Quaternion.identity;
                // The sight line runs from 1 unit up to 30 units ahead along +z, so a monster
                // placed 10 ahead lies on it.
                s.Find<Transform>("Player/SightStart").localPosition = Vector3.up;
                s.Find<Transform>("Player/SightEnd").localPosition = new Vector3(0, 1, 30);
                PlaceAhead(p, m, 10);
                s.Wait(0.05f);
                Assert.InRange(Vector3.Distance(BornPointUtility.SightPoint, m.transform.position), 0f, 0.5f);
                PlaceAhead(p, m, 1.5f);
                ImpactData before = m.GetImpactData();
                s.Call("Player/Model", "Check4Hit");
                s.Wait(0.1f);
                // Damage is the player's attack of 30 minus the monster's defense; a 100 HP
                // monster with defense 5 drops to 100 - 25 = 75.
                int hp = before.HP - (30 - before.Defense);
                Assert.Equal(hp, m.GetImpactData().HP);
                // The monster info label ends with current/max HP, taking the HP read before the
                // hit as the maximum.
                Assert.EndsWith(hp + "/" + before.HP, HudText(s, "GameForm/MonsterInfo/MonsterInfoText"));

                GameEntry.Entity.HideEntity(m.Entity);
                // Boss 10008 has defense 35, above the attack of 30, so its 800 HP must not change
                // and a tooltip appears instead.
                Boss boss = ShowBoss(10008);
                PlaceAhead(p, boss, 1.5f);
                s.Call("Player/Model", "Check4Hit");
                s.Wait(0.1f);
                Assert.Equal(800, boss.GetImpactData().HP);
                Assert.Contains("无法破防", HudText(s, "GameForm/Tooltip/TooltipText"));
            }
        }

        /// <summary>
        /// The player is first moved far off to see patrolling, then brought close to see chasing,
        /// a hit, and finally a single game over.
        /// </summary>
        [Fact]
        public void MonstersPatrolChaseAndHitThePlayerUntilGameOver()
        {
            using (var s = new GameSession())
            {
                Player p = StartLevel(s);
                Monster m = OnlyMonster();
                // Far enough away that the monster patrols rather than chases; after 5 s it must
                // have moved but stayed within 1.5 times its active range of its spawn position.
                p.transform.position = new Vector3(150, 0.375f, 150);
                Vector3 start = m.transform.position;
                s.Wait(5);
                Assert.True(Vector3.Distance(start, m.transform.position) > 0.5f);
                Assert.InRange(Vector3.Distance(Data(m).Position, m.transform.position), 0f, Data(m).ActiveRange * 1.5f);

                // 10 units away along x, close enough for the monster to chase and come within its
                // attack distance.
                p.transform.position = m.transform.position + new Vector3(10, 0.375f, 0);
                s.WaitUntil(() => Vector3.Distance(m.transform.position, p.transform.position) <= Data(m).AttackDistance, 10);
                s.WaitUntil(() => m.GetComponentInChildren<Animator>().Triggers.Contains("Attack"), 5);
                // The attack's animation event is called directly once the Attack trigger has
                // fired.
                m.GetComponentInChildren<MonsterAnimation>().AttackPlayer();
                s.Wait(0.1f);
                // Monster hits are halved with integer division: an attack of 20 against the
                // player's defense of 10 gives (20 - 10) / 2 = 5, so 300 becomes 295.
                int hp = 300 - (m.GetImpactData().Attack - 10) / 2;
                Assert.Equal(hp, p.GetImpactData().HP);
                Assert.Equal("生命：" + hp + "/300", HudText(s, "GameForm/HpText"));

                int gameOvers = 0;
                // Counts game over events from here on, so the final check shows the game ended
                // once and not again when the body is hidden.
                GameEntry.Event.Subscribe(GameOverEventArgs.EventId, (sender, e) => gameOvers++);
                p.ApplyDamage(m, 1000);
                s.Wait(1);
                Assert.Equal("闯关失败", HudText(s, "GameForm/ResultPanel/ResultText"));
                Assert.Equal("生命：0/300", HudText(s, "GameForm/HpText"));
                // The game ends once; the body is hidden after it lands.
                s.WaitUntil(() => s.Find<Player>("Player") == null, 5);
                s.Wait(0.1f);
                Assert.Equal(1, gameOvers);
            }
        }

        /// <summary>
        /// The session is created with the "HuaWei" argument; death then brings up a revive offer
        /// once per level.
        /// </summary>
        [Fact]
        public void OnHuaWeiTheReviveOfferOpensOnceAndItsVideoRevives()
        {
            using (var s = new GameSession("HuaWei"))
            {
                Player p = StartLevel(s);
                Monster m = OnlyMonster();
                p.ApplyDamage(m, 1000);
                // The offer form appears after a lethal hit; confirming it should restore full HP,
                // fire ReLife and keep the result panel hidden.
                s.WaitUntil(() => s.Find<TipsSmallForm>("TipsSmallForm") != null, 5);
                s.Wait(0.1f);
                s.Call("TipsSmallForm", "OnSureBtnClick");
                s.WaitUntil(() => p.GetImpactData().HP == 300, 5);
                Assert.Equal("生命：300/300", HudText(s, "GameForm/HpText"));
                Assert.Contains("ReLife", s.Find<Animator>("Player/Model").Triggers);
                Assert.False(s.Find<Transform>("GameForm/ResultPanel").gameObject.activeSelf);

                // A second death gets no offer and goes straight to the failure result.
                p.ApplyDamage(m, 1000);
                s.Wait(1);
                Assert.Null(s.Find<TipsSmallForm>("TipsSmallForm"));
                Assert.Equal("闯关失败", HudText(s, "GameForm/ResultPanel/ResultText"));
            }
        }

        /// <summary>
        /// Covers the delayed removal of a dead monster, the enemy counter, and the coin reward for
        /// a monster and for a boss.
        /// </summary>
        [Fact]
        public void KilledEnemiesFlickerOutLowerEnemyCountAndPayCoins()
        {
            using (var s = new GameSession())
            {
                Player p = StartLevel(s);
                // Other monsters are left shown because the enemy count shown on the HUD counts
                // them.
                Monster m = Object.FindObjectsOfType<Monster>()[0];
                int coins = GameEntry.Coin.CoinCount;
                Renderer body = m.GetComponentInChildren<Renderer>();
                // Each hit is one Check4Hit; 10 tries bounds the loop so a monster that cannot die
                // fails the assertion instead of looping on.
                for (int i = 0; i < 10 && !m.IsDead; i++)
                {
                    PlaceAhead(p, m, 1.5f);
                    s.Call("Player/Model", "Check4Hit");
                    s.Wait(0.1f);
                }
                Assert.True(m.IsDead);
                // The renderer is disabled first, then the object goes; !m uses Unity's overloaded
                // bool, which turns false once the object is destroyed.
                s.WaitUntil(() => !body.enabled, 4);
                s.WaitUntil(() => !m, 4);
                s.Wait(0.1f);
                // Two left means level 1 started with three enemies and the kill removed one.
                Assert.Equal("剩余敌人：2", HudText(s, "GameForm/EnemyCountText"));
                Assert.Equal(coins + 10, GameEntry.Coin.CoinCount);
                Assert.Contains("获得金币：10", HudText(s, "GameForm/Tooltip/TooltipText"));

                Boss boss = ShowBoss(10007);
                boss.ApplyDamage(p, 10000);
                s.WaitUntil(() => !boss, 6);
                s.Wait(0.1f);
                // Coins rise by 10 for the monster and 50 for boss 10007, 60 in all since the
                // start.
                Assert.Equal(coins + 60, GameEntry.Coin.CoinCount);
                Assert.Contains("获得金币：50", HudText(s, "GameForm/Tooltip/TooltipText"));
            }
        }

        /// <summary>
        /// Level 3 must hold exactly one aircraft, as Single throws otherwise.
        /// </summary>
        [Fact]
        public void AircraftPatrolsAboveFortyTakesBulletsAndExplodesOnRamming()
        {
            using (var s = new GameSession())
            {
                Player p = StartLevel(s, 3);
                Aircraft a = Object.FindObjectsOfType<Aircraft>().Single();
                // 30 samples 0.1 s apart, 3 s in all, each of which must stay between heights 40
                // and 60.
                for (int i = 0; i < 30; i++)
                {
                    s.Wait(0.1f);
                    Assert.InRange(a.transform.position.y, 40f, 60f);
                }
                Assert.Equal("SkyMonster", a.tag);
                // Only a building within 5 ahead turns it.
                Assert.True(SeesWallAhead(a, 3, Constant.Layer.BuildingLayer));
                Assert.False(SeesWallAhead(a, 8, Constant.Layer.BuildingLayer));
                Assert.False(SeesWallAhead(a, 3, Constant.Layer.MonsterLayer));

                // The player stands 10 units behind on z and faces the aircraft, so the shot
                // bullet flies straight at it.
                p.transform.position = a.transform.position - new Vector3(0, 0, 10);
                p.transform.LookAt(a.transform.position);
                s.Call("Player/Model", "Shoot");
                // One bullet takes the aircraft from 80 to 55 HP; the hit effect appears and the
                // bullet is gone.
                s.WaitUntil(() => a.GetImpactData().HP == 80 - 25, 2);
                s.WaitUntil(() => s.Find<HitEffect>("HitEffect") != null, 1);
                Assert.Null(s.Find<Bullet>("Bullet"));

                // Moving the player onto the aircraft counts as ramming: it dies, explodes, and
                // the player loses 30 of 300 HP.
                p.transform.position = a.transform.position;
                s.Wait(0.1f);
                Assert.True(a.IsDead);
                Assert.Equal(270, p.GetImpactData().HP);
                Assert.NotNull(s.Find<CarBoomEffect>("CarBoom"));
            }
        }

        /// <summary>
        /// Player at the origin, monster 8 ahead on z facing it, and a wall at z = 4 spanning x
        /// from -3 to 3 and y from -1 to 3 between them.
        /// </summary>
        [Fact]
        public void EnemyBulletsStopAtBuildingsAndHitThePlayer()
        {
            using (var s = new GameSession())
            {
                Player p = StartLevel(s);
                Monster m = OnlyMonster();
                p.transform.position = new Vector3(0, 0.375f, 0);
                m.transform.position = new Vector3(0, 0, 8);
                m.transform.LookAt(new Vector3(0, 0, 0));
                var wall = new GameObject("Building") { layer = Constant.Layer.BuildingLayer };
                wall.transform.position = new Vector3(0, 1, 4);
                wall.AddComponent<BoxCollider>().size = new Vector3(6, 4, 0.5f);
                m.GetComponentInChildren<MonsterAnimation>().Shoot();
                // The bullet's hit effect appears at the wall, and the player keeps all 300 HP.
                s.WaitUntil(() => s.Find<HitEffect>("HitEffect") != null, 2);
                Assert.Equal(300, p.GetImpactData().HP);

                Object.Destroy(wall);
                // The monster is turned at the player again before the second shot, which must now
                // land.
                m.transform.LookAt(new Vector3(0, 0, 0));
                m.GetComponentInChildren<MonsterAnimation>().Shoot();
                s.WaitUntil(() => p.GetImpactData().HP < 300, 2);
                // Same halved formula as a melee monster hit.
                Assert.Equal(300 - (m.GetImpactData().Attack - 10) / 2, p.GetImpactData().HP);
            }
        }

        /// <summary>
        /// Level 5's own bosses plus bosses 10007 and 10009, with all monsters hidden so only
        /// bosses are near the player.
        /// </summary>
        [Fact]
        public void BossesUseTheirSkillOnceWithTooltip()
        {
            using (var s = new GameSession())
            {
                Player p = StartLevel(s, 5);
                foreach (Monster m in Object.FindObjectsOfType<Monster>()) GameEntry.Entity.HideEntity(m.Entity);
                Boss[] bosses = Object.FindObjectsOfType<Boss>().Concat(new[] { ShowBoss(10007), ShowBoss(10009) }).ToArray();
                p.transform.position = new Vector3(0, 0.375f, 0);
                s.WaitUntil(() =>
                {
                    // The predicate runs on every check, so each boss is snapped back beside the
                    // player each time and stays in range until all have used Skill1, for up to
                    // 150 s.
                    foreach (Boss b in bosses) b.transform.position = new Vector3(0, 0, 1);
                    return bosses.All(b => b.GetComponentInChildren<Animator>().Triggers.Contains("Skill1"));
                }, 150);
                Assert.NotNull(s.Find<BossSkill>("BossSkill"));
                // 10 more seconds pass, and each boss must still have exactly one Skill1 trigger.
                s.Wait(10);
                foreach (Boss b in bosses)
                {
                    AbsMonsterData d = Data(b);
                    Assert.Single(b.GetComponentInChildren<Animator>().Triggers, "Skill1");
                    // Each skill id leaves its own mark on the boss data: attack 60, defense 70,
                    // 2500 max and current HP, or move speed 99.
                    switch (((BossData)d).SkillId)
                    {
                        case 20001: Assert.Equal(60, d.AttackPower); break;
                        case 20002: Assert.Equal(70, d.Defense); break;
                        case 20003: Assert.Equal((2500, 2500), (d.MaxHP, d.HP)); break;
                        case 20004: Assert.Equal(99f, d.MoveSpeed, 3); break;
                    }
                }
                // The log line shows the skill's sound was played.
                Assert.True(s.Logged("Sound Sound: Assets/GameMain/Sounds/14.wav"));
                // A boss sees only a building, and only within 1.6 ahead and slightly up.
                bosses[0].transform.position = new Vector3(100, 0, 100);
                Assert.True(SeesWallAhead(bosses[0], 1, Constant.Layer.BuildingLayer));
                Assert.False(SeesWallAhead(bosses[0], 4, Constant.Layer.BuildingLayer));
                Assert.False(SeesWallAhead(bosses[0], 1, Constant.Layer.MonsterLayer));
            }
        }

        /// <summary>
        /// Four pickups in a fixed order; the attack and defense values are checked right after
        /// their own pickup.
        /// </summary>
        [Fact]
        public void PickupsMultiplyAttackAndDefenseIgnoreDefenseAndSlowOnlySkill20004Boss()
        {
            using (var s = new GameSession())
            {
                Player p = StartLevel(s);
                Boss fast = ShowBoss(10010), armored = ShowBoss(10008);
                foreach (int propertyId in new[] { 30001, 30002, 30004, 30003 })
                {
                    StageProperty item = Show<StageProperty>(id => GameEntry.Entity.ShowStageProperty(new StagePropertyData(id,
                        GameEntry.DataTable.GetDataTable<DRStageProperty>().GetDataRow(propertyId))));
                    // Standing on an item picks it up; Assert.False(item) then relies on Unity's
                    // overloaded bool for a destroyed object.
                    p.transform.position = item.transform.position;
                    s.Wait(0.2f);
                    Assert.False(item);
                    // 90 and 30 are three times the starting attack of 30 and defense of 10.
                    if (propertyId == 30001) Assert.Equal(90, p.GetImpactData().Attack);
                    if (propertyId == 30002) Assert.Equal(30, p.GetImpactData().Defense);
                }
                Assert.True(p.IsIgnoreDefense());
                // After the slow pickup boss 10010 moves at 15 while boss 10008 keeps 30.
                Assert.Equal(15f, Data(fast).MoveSpeed, 3);
                Assert.Equal(30f, Data(armored).MoveSpeed, 3);

                p.transform.position = new Vector3(0, 0.375f, 0);
                p.transform.rotation = Quaternion.identity;
                foreach (Monster m in Object.FindObjectsOfType<Monster>()) GameEntry.Entity.HideEntity(m.Entity);
                GameEntry.Entity.HideEntity(fast.Entity);
                PlaceAhead(p, armored, 1.5f);
                s.Call("Player/Model", "Check4Hit");
                s.Wait(0.1f);
                // With defense ignored the full attack of 90 lands on the boss, 800 becomes 710,
                // although its defense of 35 is otherwise above the player's starting attack.
                Assert.Equal(800 - 90, armored.GetImpactData().HP);
            }
        }

        /// <summary>
        /// At full HP the buff doubles both values to 600/600; below full it only refills up to the
        /// current maximum and does not double again.
        /// </summary>
        [Fact]
        public void HpBuffDoublesAtFullHpAndOnlyRefillsBelowIt()
        {
            using (var s = new GameSession())
            {
                Player p = StartLevel(s);
                p.HpBuff();
                s.Wait(0.1f);
                Assert.Equal("生命：600/600", HudText(s, "GameForm/HpText"));
                // Damage with no source takes 100 off, leaving 500 of 600 for the second buff to
                // refill.
                p.ApplyDamage(null, 100);
                p.HpBuff();
                s.Wait(0.1f);
                Assert.Equal(600, p.GetImpactData().HP);
                Assert.Equal("生命：600/600", HudText(s, "GameForm/HpText"));
            }
        }
    }
}
