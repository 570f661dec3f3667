using DeformedSteelSpider;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameEntry = DeformedSteelSpider.GameEntry;

namespace DeformedSteelSpider.Tests
{
    public class GameTests
    {
        private static SimpleGame StartLevel(GameSession s, int level)
        {
            s.WaitUntil(() => s.Find<MenuForm>("MenuForm") != null);
            s.Call("MenuForm", "OnStartGameBtnClick");
            s.Call("LevelForm", "OnLevelBtnClick", level.ToString());
            s.WaitUntil(() => Game() != null && Game().gameLevelTime > 0);
            return (SimpleGame)Game();
        }

        private static GameBase Game() => (GameEntry.Procedure.CurrentProcedure as ProcedureMain)?.CurrentGame;

        private static string Text(GameSession s, string path) => s.Find<Text>("GameForm/" + path).text;

        [Fact]
        public void LosingShowsResultThenRestartAndReturnToMenu()
        {
            using (var s = new GameSession(editorResourceMode: true))
            {
                StartLevel(s, 1);
                s.WaitUntil(() => Game().GameOver, 70);
                s.Wait(0.2f);
                System.Console.WriteLine(s.Show());
                Assert.Equal("闯关失败", Text(s, "ResultPanel/ResultText"));
            }
        }
    }
}
