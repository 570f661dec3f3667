using UnityEngine;
using Xunit;
using Xunit.Abstractions;
namespace DeformedSteelSpider.Tests
{
    public class ZzScratch
    {
        [Fact]
        public void Probe()
        {
            using (var s = new GameSession())
            {
                s.WaitUntil(() => s.Find<MenuForm>("MenuForm") != null);
                s.Call("MenuForm", "OnStartGameBtnClick");
                s.WaitUntil(() => s.Find<LevelForm>("LevelForm") != null);
                s.Call("LevelForm", "OnLevelBtnClick", "9001");
                s.Wait(0.1f);
                var v = GameEntry.DataNode.GetData<UnityGameFramework.Runtime.VarInt>("Level.TargetLevel");
                System.IO.File.WriteAllText("/tmp/scratch/out.txt", "lvl=" + (v == null ? "null" : v.Value.ToString()) + " row=" + (GameEntry.DataTable.GetDataTable<DRLevel>().GetDataRow(9001) != null) + "\n" + string.Join("\n", PlayerHost.LogLines));
            }
        }
    }
}
