/*
 * Endless mode built on GameBase. Once the player appears, it reads fixed level row 9010, stores
 * the enemy total in the EnemyCount data node and spawns a random mix of bosses and monsters. Each
 * Update then reads EnemyCount back, and when it falls to half the total or below, spawns another
 * half and adds that to the node.
 */
using GameFramework.Event;
using UnityGameFramework.Runtime;
using UnityEngine;
using GameFramework;

namespace DeformedSteelSpider
{
    public class SurvivalGame : GameBase
    {
        //本次关卡的怪物总数量
        private int currentTotalMonsterCount;
        //当前场景中的怪物数量记录
        private int currentMonsterCount;
        
        public override void Initialize()
        {
            base.Initialize();
            DRPlayer playerData = DataTableUtility.GetData<DRPlayer>(1);
            BornPointUtility.Init();

            GameEntry.Entity.ShowPlayer(new PlayerData(_playerEntityId, playerData, Vector3.up * 2.8f){Position = BornPointUtility.GetPositionFromBornPoints(0.4f ,  new Vector3(-17.24f,  0.375f , 10))});
            GameEntry.DataNode.GetOrAddNode("PlayerId").SetData<VarInt>(_playerEntityId);
        }

        public override void Update(float elapseSeconds, float realElapseSeconds)
        {
            base.Update(elapseSeconds, realElapseSeconds);
            //玩家显示、读取关卡数据之前，怪物总数量和"EnemyCount"数据结点都还没有
            if (currentTotalMonsterCount <= 0)
            {
                return;
            }

            // Reached only after the player has appeared, since currentTotalMonsterCount stays 0
            // until then and the check above returns early.
            currentMonsterCount = (int)GameEntry.DataNode.GetData<VarInt>("EnemyCount");

            //当前场景中的怪物数量小于等于应有总数量的1/2时,再次生成怪物,弥补到应有的总数量
            if (currentMonsterCount <= currentTotalMonsterCount / 2)
            {
                // Halves use integer division: with a total of 10, once 5 or fewer remain, 5 more
                // spawn and the node becomes the count plus 5.
                GenerateEnemyRandom(currentTotalMonsterCount / 2,false); //再次生成怪物,Boss无提示
                currentMonsterCount += currentTotalMonsterCount / 2;
                GameEntry.DataNode.SetData<VarInt>("EnemyCount",currentMonsterCount);
            }
            
            
            
        }

        protected override void OnShowEntitySuccess(object sender, GameEventArgs e)
        {
            ShowEntitySuccessEventArgs ne = (ShowEntitySuccessEventArgs)e;
            if (ne.EntityLogicType == typeof(Player))
            {
                // Uses row 9010 regardless of CurrentLevel.
                DRLevel level = GameEntry.DataTable.GetDataTable<DRLevel>().GetDataRow(9010);

                //计算当前场上的敌人总数，将此数据写入数据节点
                currentTotalMonsterCount = level.MonsterCount - level.AircraftCount;

                // Aircraft are left out of the total, as in SimpleGame's win count.
                GameEntry.DataNode.GetOrAddNode("EnemyCount").SetData<VarInt>(currentTotalMonsterCount);
                Player player = (Player)ne.Entity.Logic;
                GameEntry.Dressing.RefreshPlayerDressingInfo(player);
                gameLevelTime = level.MaxTime;
                GameEntry.Entity.ShowMapCamera(new MapCameraData(_mapEntityId,4));
                
                //生成怪物
                GenerateEnemyRandom(currentTotalMonsterCount);
                currentMonsterCount = currentTotalMonsterCount;
            }
        }

        /// <summary>
        /// 随机生成怪物
        /// </summary>
        /// <param name="enemyTotalCount">怪物总数量</param>
        private void GenerateEnemyRandom(int enemyTotalCount,bool isNeedTooltip = true)
        {
            //先随机生成Boss

            int bossCount = Random.Range(0, 5);
            int enemyId = 0;

            // Integer Random.Range excludes the upper bound, giving 0 to 4 bosses and boss ids
            // 10007 to 10010.
            for (int i = 0; i < bossCount; i++)
            {
                enemyId = Random.Range(10007, 10011);
                // Row 10010 always uses the default tooltip setting of true, whatever
                // isNeedTooltip says.
                if (enemyId == 10010)
                {
                    GenerateBossByType(1,enemyId);
                }else
                {
                    GenerateBossByType(1,enemyId,isNeedTooltip);
                }
            }

            //在随机生成其它类型的怪物

            int generateOtherTypeCount = enemyTotalCount - bossCount;

            // Regular monsters, ids 10001 to 10006, fill the rest; if the boss roll exceeds
            // enemyTotalCount none are added, so up to 4 bosses can spawn even for a total of 0 or
            // 1.
            for (int a = 0; a < generateOtherTypeCount ; a++)
            {
                enemyId = Random.Range(10001, 10007);

                GenerateEnemyByType(1,enemyId);
            }
            
        }
    }
}
