/*
 * Pickup entity placed near a random map point that bobs and spins each frame. When a
 * Player-tagged collider enters its trigger, it plays an effect on the player's animator, grants
 * its property type and hides itself. Its Map child is put on the map layer and given a MonsterMap
 * limited to 25 units.
 */
using UnityEngine;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    public class StageProperty : NormalEntityLogic
    {
        private StagePropertyData stagePropertyData;
        protected MonsterMap monsterMap;

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);
            stagePropertyData = (StagePropertyData)userData;
            // Integer Random.Range excludes the upper bound, so x and z are drawn from -80 to 79
            // before the born-point lookup.
            CachedTransform.position = BornPointUtility.GetPositionFromBornPoints(1f, new Vector3(Random.Range(-80, 80), 1 , Random.Range(-80, 80)));
           CachedTransform.Find("Map").gameObject.SetLayerRecursively(Constant.Layer.MapLayer);
            monsterMap = transform.Find("Map").gameObject.GetOrAddComponent<MonsterMap>();
            monsterMap.Reset();
            monsterMap.SetMaxDistance(25f);
        }

        protected override void OnHide(object userData)
        {
            if (monsterMap)
            {
                monsterMap.Reset();
            }

            monsterMap = null;
            base.OnHide(userData);
            stagePropertyData = null;
        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
            // Movement is applied per frame and is not scaled by elapseSeconds; with MoveSpeed 1
            // the pickup turns 10 degrees every frame.
            CachedTransform.Translate(Vector3.up * Mathf.Sin(Time.time) * stagePropertyData.MoveSpeed * 0.02f);
            CachedTransform.Rotate(Vector3.up, stagePropertyData.MoveSpeed * 10f);
        }

        private void OnTriggerEnter(Collider co)
        {
            // Any collider tagged Player triggers the pickup and the hide, even when no Player
            // component or Animator is found.
            if (co.gameObject.tag == "Player")
            {
                Player player = co.GetComponent<Player>();
                Transform PlayerAnim = null;
                if (player && player.gameObject.GetComponentInChildren<Animator>())
                {
                    PlayerAnim = player.gameObject.GetComponentInChildren<Animator>().transform;
                }

                if (PlayerAnim != null)
                {
                    DRBossSkill dRBossSkill =
                        GameEntry.DataTable.GetDataTable<DRBossSkill>().GetDataRow(stagePropertyData.EffectId);
                    BossSkillData effectData = new BossSkillData(GameEntry.Entity.GenerateSerialId(), dRBossSkill, Vector3.zero)
                    {
                        Parent = PlayerAnim
                    };
                    GameEntry.Entity.ShowBossSkill(effectData);
                }

                if (player != null)
                {
                    player.AddProperty(stagePropertyData.StagePropertyType);
                }

                HideEntitySafe();
            }
        }
    }
}
