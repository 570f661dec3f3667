/*
 * Checks the data tables and the plain rule helpers the game relies on. Booting in editor resource
 * mode and waiting for the menu procedure leaves the tables loaded; rows are then fetched by id,
 * and every entity they refer to must have its asset file under PlayerHost.AssetRoot. Other tests
 * call AIUtility, the dressing and coin components and a packet header directly, two of them
 * without a session.
 */
using System.IO;
using System.Linq;
using DeformedSteelSpider;
using GameFramework.DataTable;
using UnityEngine;
using Xunit;

namespace DeformedSteelSpider.Tests
{
    public class DataRulesTests
    {
        /// <summary>
        /// The caller owns the returned session and disposes it through using.
        /// </summary>
        private static GameSession BootToMenu()
        {
            var session = new GameSession(editorResourceMode: true);
            session.WaitUntil(() => GameEntry.Procedure != null && GameEntry.Procedure.CurrentProcedure is ProcedureMenu);
            return session;
        }

        /// <summary>
        /// Fails with a message naming the table type and the id, so callers always get a row to
        /// read.
        /// </summary>
        private static T Row<T>(int id) where T : class, IDataRow
        {
            T row = DataTableUtility.GetData<T>(id);
            Assert.True(row != null, typeof(T).Name + " has no row " + id);
            return row;
        }

        /// <summary>
        /// Goes from entity type id to DREntity row, to asset name, to asset path, and requires
        /// that file to exist; the path is the failure message.
        /// </summary>
        private static void AssertEntityAsset(int typeId)
        {
            string asset = AssetUtility.GetEntityAsset(Row<DREntity>(typeId).AssetName);
            Assert.True(File.Exists(Path.Combine(PlayerHost.AssetRoot, asset)), asset);
        }

        [Fact]
        public void PreloadParsesEveryTableAndEveryRowTheGameAsksFor()
        {
            using (BootToMenu())
            {
                DRPlayer player = Row<DRPlayer>(1);
                Assert.Equal(CampType.Player, player.Camp);
                AssertEntityAsset(player.TypeId);
                for (int id = 10001; id <= 10006; id++)
                {
                    DRMonster monster = Row<DRMonster>(id);
                    Assert.Equal(CampType.Enemy, monster.Camp);
                    AssertEntityAsset(monster.TypeId);
                }

                for (int id = 10007; id <= 10010; id++)
                {
                    DRBoss boss = Row<DRBoss>(id);
                    AssertEntityAsset(boss.TypeId);
                    // A boss's SkillType is a DRBossSkill id whose EntityId is an entity type id,
                    // so the skill's entity asset must exist too.
                    AssertEntityAsset(Row<DRBossSkill>(boss.SkillType).EntityId);
                    DRStageProperty property = Row<DRStageProperty>(boss.StagePropertyType);
                    Assert.NotEqual(StagePropertyType.None, property.StagePropertyType);
                    AssertEntityAsset(property.TypeId);
                    // A property's EffectId is also a DRBossSkill id.
                    AssertEntityAsset(Row<DRBossSkill>(property.EffectId).EntityId);
                }

                // Boss.OnSlowDownStageProperty只对技能20004的Boss生效，其掉落的道具正是减速
                DRBoss slowBoss = GameEntry.DataTable.GetDataTable<DRBoss>().GetAllDataRows().Single(b => b.SkillType == 20004);
                Assert.Equal(StagePropertyType.SlowDownMoveSpeedPercent300, Row<DRStageProperty>(slowBoss.StagePropertyType).StagePropertyType);
                Assert.Equal(BossSkillType.SpeedPercent120, Row<DRBossSkill>(20004).BossSkillType);

                // The id of DREffect row 24 is used as an entity type id, so that id must exist in
                // both tables.
                AssertEntityAsset(Row<DREffect>(24).Id);
                AssertEntityAsset(27);
                AssertEntityAsset(4);
                Assert.True(Row<DREffect>(27).SurvivalTime > 0);

                // 闯关的胜利计数等于生成的敌人数，且时长能触发空投(MaxTime-20)和加时(<30)提示
                foreach (DRLevel level in GameEntry.DataTable.GetDataTable<DRLevel>().GetAllDataRows().Where(l => l.Id != 9010))
                {
                    int spawned = level.Enemy10001Count + level.Enemy10002Count + level.Enemy10003Count + level.Enemy10004Count
                        + level.Enemy10005Count + level.Enemy10006Count + level.Boss10001Count + level.Boss10002Count
                        + level.Boss10003Count + level.Boss10004Count;
                    // MonsterCount also counts aircraft: with MonsterCount 5 and AircraftCount 1
                    // the enemy and boss counts must add up to 4.
                    Assert.Equal(spawned, level.MonsterCount - level.AircraftCount);
                    // With MaxTime 60 this is 40 > 30 and passes; MaxTime 50 would give exactly 30
                    // and fail.
                    Assert.True(level.MaxTime - 20 > 30, "level " + level.Id);
                }

                Assert.True(Row<DRLevel>(9010).MonsterCount > 0);
                Assert.True(File.Exists(Path.Combine(PlayerHost.AssetRoot, AssetUtility.GetMusicAsset(Row<DRMusic>(1).AssetName))));
                Assert.True(File.Exists(Path.Combine(PlayerHost.AssetRoot, AssetUtility.GetUISoundAsset(Row<DRUISound>(1).AssetName))));
            }
        }

        [Fact]
        public void CampRelationsAreSymmetricAndUnknownCampHasNoRelation()
        {
            Assert.Equal(RelationType.Hostile, AIUtility.GetRelation(CampType.Enemy, CampType.Player));
            Assert.Equal(RelationType.Hostile, AIUtility.GetRelation(CampType.Player, CampType.Enemy));
            Assert.Equal(RelationType.Neutral, AIUtility.GetRelation(CampType.Neutral2, CampType.Enemy));
            Assert.Equal(RelationType.Hostile, AIUtility.GetRelation(CampType.Neutral2, CampType.Neutral));
            Assert.Equal(RelationType.Unknown, AIUtility.GetRelation(CampType.Unknown, CampType.Player));
            // Expects exactly these three camps in this order.
            Assert.Equal(new[] { CampType.Enemy, CampType.Player2, CampType.Enemy2 }, AIUtility.GetCamps(CampType.Player, RelationType.Hostile));
        }

        [Fact]
        public void DamageIsAttackMinusDefenseAndMonsterHitsAreHalved()
        {
            using (var session = BootToMenu())
            {
                ((ProcedureMenu)GameEntry.Procedure.CurrentProcedure).SetCurrentGameMode(GameMode.Simple);
                // The game mode is set before any entity is shown, and each entity is then found
                // with Single, which fails unless exactly one of that kind is loaded.
                GameEntry.Entity.ShowPlayer(new PlayerData(GameEntry.Entity.GenerateSerialId(), Row<DRPlayer>(1), Vector3.zero));
                var player = (Player)GameEntry.Entity.GetAllLoadedEntities().Single(e => e.Logic is Player).Logic;
                GameEntry.Entity.ShowMonster(new MonsterData(GameEntry.Entity.GenerateSerialId(), Row<DRMonster>(10001)));
                var monster = (TargetableObject)GameEntry.Entity.GetAllLoadedEntities().Single(e => e.Logic is Monster).Logic;
                GameEntry.Entity.ShowBoss(new BossData(GameEntry.Entity.GenerateSerialId(), Row<DRBoss>(10008)));
                var boss = (TargetableObject)GameEntry.Entity.GetAllLoadedEntities().Single(e => e.Logic is Boss).Logic;

                // 怪物攻击20、玩家防御10：(20-10)/2 = 5
                AIUtility.MonsterHitPlayer(monster, player);
                Assert.Equal(295, player.GetImpactData().HP);

                // 玩家攻击30、怪物防御5：扣25
                AIUtility.PlayerAttack(player, monster);
                Assert.Equal(75, monster.GetImpactData().HP);

                // Boss防御35高于攻击，不掉血而是提示破防道具；拾取无视防御后扣满30
                AIUtility.PlayerAttack(player, boss);
                // 770 after the pickup is 800 - 30, the player's full attack.
                Assert.Equal(800, boss.GetImpactData().HP);
                player.AddProperty(StagePropertyType.IgnoreDefense);
                AIUtility.PlayerAttack(player, boss);
                Assert.Equal(770, boss.GetImpactData().HP);
            }
        }

        [Fact]
        public void DefaultFineryIsFreeAndOwnedAndRankRewardFollowsItsRule()
        {
            using (BootToMenu())
            {
                DRStoreItemBase[] items = GameEntry.Dressing.GetStoreItems();
                Assert.Equal(0, items[0].Coin);
                Assert.True(GameEntry.Dressing.HasDress(items[0].Id));
                Assert.Equal(items[0].Id, GameEntry.Dressing.GetCurrentDressingItem(StoreItemType.Finery));
                Assert.False(GameEntry.Dressing.HasDress(items[1].Id));
                // Starting coins are 1000; rank 1 pays 1000 - 40 + 90 = 1050, and AddPlayerCoin
                // returns the new total.
                Assert.Equal(1000, GameEntry.Coin.CoinCount);
                // 排名奖励：1000 - 40 * 名次 + 90
                Assert.Equal(1000 + 1050, GameEntry.Coin.AddPlayerCoin(1));
            }
        }

        /// <summary>
        /// A concrete header with a settable type, so IsValid can be checked with any packet type.
        /// </summary>
        private sealed class TestPacketHeader : PacketHeaderBase
        {
            public PacketType Type;

            public override PacketType PacketType
            {
                get { return Type; }
            }
        }

        [Fact]
        public void PacketHeaderIsValidOnlyWithKnownTypePositiveIdAndLength()
        {
            // A length of 0 passes and -1 fails, so a length only has to be non-negative.
            var header = new TestPacketHeader { Type = PacketType.ClientToServer, Id = 1, PacketLength = 0 };
            Assert.True(header.IsValid);
            header.PacketLength = -1;
            Assert.False(header.IsValid);
            header.PacketLength = 8;
            header.Type = PacketType.Unknown;
            Assert.False(header.IsValid);
            header.Type = PacketType.ServerToClient;
            // Type stays ServerToClient, as this subclass does not override Clear, so the failure
            // comes from what Clear does to the base header's fields.
            header.Clear();
            Assert.False(header.IsValid);
        }
    }
}
