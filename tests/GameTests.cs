/*
 * Gameplay tests that drive the game through the same UI handlers a player triggers, stepping
 * frames with GameSession and then checking entities, form text, timers and log lines. StartLevel
 * goes menu, then level select, then a running game. Game reads the current game from
 * ProcedureMain, and Shown and Kill act on active entities. Each test owns one session in a using
 * block, so the host is reset before the next test boots.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameEntry = DeformedSteelSpider.GameEntry;

namespace DeformedSteelSpider.Tests
{
    public class GameTests
    {
        // Menu start button, then the level button, as a player does.
        private static SimpleGame StartLevel(GameSession s, int level)
        {
            s.WaitUntil(() => s.Find<MenuForm>("MenuForm") != null);
            s.Call("MenuForm", "OnStartGameBtnClick");
            s.WaitUntil(() => s.Find<LevelForm>("LevelForm") != null);
            s.Call("LevelForm", "OnLevelBtnClick", level.ToString());
            s.WaitUntil(() => Game() != null && Game().gameLevelTime > 0);
            return (SimpleGame)Game();
        }

        /// <summary>
        /// Null whenever the current procedure is not ProcedureMain or it has no game yet; the
        /// waits in these tests rely on that.
        /// </summary>
        private static GameBase Game() => (GameEntry.Procedure.CurrentProcedure as ProcedureMain)?.CurrentGame;

        /// <summary>
        /// The path is relative to GameForm. This throws if the Text is absent, because Find then
        /// returns null.
        /// </summary>
        private static string Text(GameSession s, string path) => s.Find<Text>("GameForm/" + path).text;

        /// <summary>
        /// activeSelf ignores inactive parents, unlike the MenuTests helper. A missing object reads
        /// as inactive.
        /// </summary>
        private static bool Active(string path) => PlayerHost.Find(path)?.activeSelf == true;

        /// <summary>
        /// Keeps only entities whose game objects are active, so hidden ones are not counted.
        /// </summary>
        private static T[] Shown<T>() where T : Entity => Object.FindObjectsOfType<T>().Where(e => e.gameObject.activeSelf).ToArray();

        /// <summary>
        /// One hit of 100000 credited to the first shown Player; the tests then expect the monster
        /// to leave the enemy count.
        /// </summary>
        private static void Kill(MonsterBase monster) => monster.ApplyDamage(Shown<Player>()[0], 100000);

        [Fact]
        public void SimpleLevelSpawnsRowCountsDownAndWarnsAt10Seconds()
        {
            using (var s = new GameSession(editorResourceMode: true))
            {
                StartLevel(s, 2);
                s.Wait(0.1f);
                // Level 2 shows four Monster entities plus one Boss, which matches the enemy count
                // of 5 checked below.
                Assert.Equal(4, Shown<Monster>().Length);
                Assert.Single(Shown<Boss>());
                Assert.Same(PlayerHost.Find("Player"), s.Find<bl_MiniMap>("MapCamera/MiniMap").m_Target);
                Assert.Equal("剩余敌人：5", Text(s, "EnemyCountText"));
                Assert.Equal("生命：300/300", Text(s, "HpText"));
                Assert.Equal(1, GameEntry.Platform.GameCount);
                s.Wait(5);
                // After 5 s the timer reads 85, so level 2 starts with 90 s (90 − 5).
                Assert.Equal("剩余时间：85", Text(s, "TimeText"));
                // Waits up to 90 s of game time for the clock to reach 10.1 s. The warning sound
                // must not be logged before the 10 s mark, and must appear exactly once after one
                // more second.
                s.WaitUntil(() => Game().gameLevelTime <= 10.1f, 90);
                Assert.False(s.Logged("Sounds/16.mp3"));
                s.Wait(1);
                Assert.Single(PlayerHost.LogLines.Where(l => l.Contains("Sounds/16.mp3")));
            }
        }

        [Fact]
        public void SkillButtonIsGatedByItsCooldown()
        {
            using (var s = new GameSession(editorResourceMode: true))
            {
                StartLevel(s, 1);
                s.Wait(0.1f);
                Animator animator = PlayerHost.Find("Player/Model").GetComponent<Animator>();
                s.Call("GameForm", "OnSkill1BtnClick");
                s.Wait(1);
                s.Call("GameForm", "OnSkill1BtnClick");
                s.Wait(0.1f);
                // The second press came only 1 s after the first, so just one Skill1 trigger
                // fired.
                Assert.Single(animator.Triggers.Where(t => t == "Skill1"));
                // 1.1 s after the press the cooldown reads 6.9, which implies an 8 s cooldown (8 −
                // 1.1). After 7 more seconds, 8.1 s have passed and the next press is accepted.
                Assert.Equal("6.9", Text(s, "Skill1/CdText"));
                s.Wait(7);
                s.Call("GameForm", "OnSkill1BtnClick");
                s.Wait(0.1f);
                Assert.Equal(2, animator.Triggers.Count(t => t == "Skill1"));
            }
        }

        [Fact]
        public void WinningShowsResultAndNextLevelStartsNextRow()
        {
            using (var s = new GameSession(editorResourceMode: true))
            {
                StartLevel(s, 1);
                s.Wait(0.1f);
                foreach (Monster monster in Shown<Monster>())
                {
                    Kill(monster);
                }
                s.WaitUntil(() => Text(s, "EnemyCountText") == "剩余敌人：0");
                // The result panel does not open on the same frame the count reaches zero, but it
                // must open within 10 s.
                Assert.False(Active("GameForm/ResultPanel"));
                s.WaitUntil(() => Active("GameForm/ResultPanel"), 10);
                // Level 1 starts with 60 s, so about 50 s remaining means roughly 10 s of game
                // time elapsed between start and the panel appearing.
                Assert.InRange(Game().gameLevelTime, 49.9f, 50.1f);
                Assert.Equal("闯关成功", Text(s, "ResultPanel/ResultText"));
                s.Call("GameForm", "OnNextLevelBtnClick");
                // CurrentLevel 2 together with a set clock shows that the next-level button
                // started the following row.
                s.WaitUntil(() => Game() != null && Game().CurrentLevel == 2 && Game().gameLevelTime > 0);
                s.Wait(0.1f);
                Assert.Equal("剩余敌人：5", Text(s, "EnemyCountText"));
                Assert.False(Active("GameForm/ResultPanel"));
                Assert.Single(Shown<Boss>());
            }
        }

        [Fact]
        public void LosingShowsResultThenRestartAndReturnToMenu()
        {
            using (var s = new GameSession(editorResourceMode: true))
            {
                StartLevel(s, 1);
                // Nothing is killed here, so the 70 s limit covers the 60 s level 1 clock running
                // out.
                s.WaitUntil(() => Active("GameForm/ResultPanel"), 70);
                Assert.True(Game().GameOver);
                Assert.Equal("闯关失败", Text(s, "ResultPanel/ResultText"));
                // On a loss the next-level button stays hidden.
                Assert.False(Active("GameForm/ResultPanel/NextLevelBtn"));
                s.Call("GameForm", "OnRestartBtnClick");
                s.WaitUntil(() => Game() != null && !Game().GameOver && Game().gameLevelTime > 0);
                s.Wait(0.1f);
                Assert.Equal(1, Game().CurrentLevel);
                Assert.Equal("剩余时间：60", Text(s, "TimeText"));
                // The restart goes back to level 1 with its full 60 s and three monsters.
                // GameCount rises to 2 because a second game has started in this session.
                Assert.Equal(3, Shown<Monster>().Length);
                Assert.Equal(2, GameEntry.Platform.GameCount);
                s.WaitUntil(() => Active("GameForm/ResultPanel"), 70);
                s.Call("GameForm", "OnReturnToMenuBtnClick");
                s.WaitUntil(() => s.Find<MenuForm>("MenuForm") != null);
                Assert.IsType<ProcedureMenu>(GameEntry.Procedure.CurrentProcedure);
                // Returning to the menu hides every entity and destroys GameForm.
                Assert.Empty(Shown<Entity>());
                Assert.Null(PlayerHost.Find("GameForm"));
            }
        }

        [Fact]
        public void HuaWeiAirdropOfferDropsBossPropertyAndAddTimeOfferAdds60Seconds()
        {
            using (var s = new GameSession("HuaWei", editorResourceMode: true))
            {
                // With the platform chosen here a TipsForm appears before the menu is usable, and
                // it is dismissed first.
                s.WaitUntil(() => s.Find<TipsForm>("TipsForm") != null);
                s.Call("TipsForm", "OnCancelBtnClick");
                SimpleGame game = StartLevel(s, 3);
                s.WaitUntil(() => s.Find<TipsSmallForm>("TipsSmallForm") != null, 25);
                s.Wait(0.1f);
                // The first small offer arrives within 25 s of game time, while level 3's clock is
                // still near its start value.
                Assert.InRange(game.gameLevelTime, 99.5f, 100f);
                Assert.Equal("获取", s.Find<Text>("TipsSmallForm/SureBtn/Text").text);
                Assert.False(Active("GameForm/Tooltip"));
                s.Call("TipsSmallForm", "OnSureBtnClick");
                s.WaitUntil(() => Shown<StageProperty>().Length == 1);
                s.Wait(0.1f);
                Assert.Equal("钢甲巨兽防御极高，拾取空投道具可以无视它的防御！", Text(s, "Tooltip/TooltipText"));
                s.Wait(20);
                // After 20 s the airdrop tooltip has hidden itself, and the offer form has already
                // closed.
                Assert.False(Active("GameForm/Tooltip"));
                Assert.Null(s.Find<TipsSmallForm>("TipsSmallForm"));
                s.WaitUntil(() => s.Find<TipsSmallForm>("TipsSmallForm") != null, 60);
                s.Wait(0.1f);
                Assert.Equal("加时", s.Find<Text>("TipsSmallForm/SureBtn/Text").text);
                float time = game.gameLevelTime;
                s.Call("TipsSmallForm", "OnSureBtnClick");
                s.Wait(0.5f);
                // The sure button adds 60 s, and 0.5 s then elapses, so the clock lands between
                // time + 59.5 and time + 60. The looser lower bound of 59 leaves room for frame
                // timing.
                Assert.InRange(game.gameLevelTime, time + 59, time + 60);
                Assert.Null(s.Find<TipsSmallForm>("TipsSmallForm"));
            }
        }

        [Fact]
        public void SurvivalSpawnsRow9010TopsUpAtHalfAndBossTooltipsNearPlayer()
        {
            using (var s = new GameSession(editorResourceMode: true))
            {
                s.WaitUntil(() => s.Find<MenuForm>("MenuForm") != null);
                s.Call("MenuForm", "OnSurvivalGameBtnClick");
                // A frame before the player is shown (entities may take frames to load) spawns nothing.
                s.WaitUntil(() => Game() is SurvivalGame);
                // Calling Update directly runs one tick while the player may still be loading, and
                // that tick must spawn no monsters.
                Game().Update(0.1f, 0.1f);
                Assert.Empty(Shown<MonsterBase>());
                s.WaitUntil(() => Game().gameLevelTime > 0);
                s.Wait(0.1f);
                // Survival shows eight MonsterBase entities, Boss included, and the enemy count
                // text matches.
                Assert.Equal(8, Shown<MonsterBase>().Length);
                Assert.Equal("剩余敌人：8", Text(s, "EnemyCountText"));
                Boss boss = Shown<Boss>()[0];
                Assert.False(Active("GameForm/Tooltip"));
                // Moving the boss onto the player brings up a tooltip, and its text must be one of
                // the DRBoss table's Tooltip values.
                boss.transform.position = Shown<Player>()[0].transform.position;
                s.Wait(0.1f);
                Assert.True(Active("GameForm/Tooltip"));
                Assert.Contains(Text(s, "Tooltip/TooltipText"), GameEntry.DataTable.GetDataTable<DRBoss>().GetAllDataRows().Select(r => r.Tooltip));
                Assert.Single(Shown<StageProperty>());
                // Snapshot of the starting entity ids, used to tell new spawns from the original
                // monsters.
                int[] first = Shown<MonsterBase>().Select(m => m.Id).ToArray();
                foreach (Monster monster in Shown<Monster>().Take(4))
                {
                    Kill(monster);
                }
                s.WaitUntil(() => Shown<MonsterBase>().Any(m => !first.Contains(m.Id)));
                // Killing 4 of the 8 leaves 4 originals. New spawns bring the total back to at
                // least 8, and the enemy count text returns to 8.
                Assert.Equal(4, Shown<MonsterBase>().Count(m => first.Contains(m.Id)));
                Assert.True(Shown<MonsterBase>().Length >= 8);
                s.Wait(0.1f);
                Assert.Equal("剩余敌人：8", Text(s, "EnemyCountText"));
            }
        }

        [Fact]
        public void NextLevelAfterLastRowReturnsToMenu()
        {
            using (var s = new GameSession(editorResourceMode: true))
            {
                StartLevel(s, 5);
                s.Wait(0.1f);
                foreach (MonsterBase monster in Shown<MonsterBase>())
                {
                    Kill(monster);
                }
                // After clearing level 5 the next-level button still appears, within 15 s.
                s.WaitUntil(() => Active("GameForm/ResultPanel/NextLevelBtn"), 15);
                s.Call("GameForm", "OnNextLevelBtnClick");
                s.WaitUntil(() => s.Find<MenuForm>("MenuForm") != null);
                // Pressing it after the last row returns to the menu, and the stored target level
                // stays 5 instead of advancing.
                Assert.Equal(5, (int)GameEntry.DataNode.GetData<UnityGameFramework.Runtime.VarInt>("Level.TargetLevel"));
            }
        }
    }
}
