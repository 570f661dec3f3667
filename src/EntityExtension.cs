/*
 * Extension methods on the framework's EntityComponent that wrap game Entity objects and show each
 * entity kind. Every Show method hands its data to one private helper, which finds the asset
 * through the DREntity table by data.TypeId and shows it under data.Id in a named group.
 * Client-side ids can come from GenerateSerialId, which counts down from -1.
 */
using UnityEngine;
using GameFramework;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 实体扩展方法
    /// </summary>
    public static class EntityExtension
    {
        /// <summary>
        /// Shared counter for GenerateSerialId; it starts at 0, so the first id handed out is -1.
        /// </summary>
        private static int s_SerialId = 0;
        public static Entity GetGameEntity(this EntityComponent entityComponent, int entityId)
        {
            UnityGameFramework.Runtime.Entity entity = entityComponent.GetEntity(entityId);
            if (entity == null)
            {
                return null;
            }
            // Casts the framework entity's logic to the game Entity; an entity whose logic is
            // another type throws InvalidCastException.
            return (Entity)entity.Logic;
        }
        public static void HideEntity(this EntityComponent entityComponent, Entity entity)
        {
            // entity must not be null, because its framework Entity is read before hiding.
            entityComponent.HideEntity(entity.Entity);
        }

        public static void AttachEntity(this EntityComponent entityComponent, Entity entity, int ownerId, string parentTransformPath = null, object userData = null)
        {
            entityComponent.AttachEntity(entity.Entity, ownerId, parentTransformPath, userData);
        }
        private static void ShowEntity(this EntityComponent entityComponent, System.Type logicType, string entityGroup, EntityData data)
        {
            if (data == null)
            {
                GameFramework.Log.Warning("Data is invalid.");
                return;
            }

            // data.TypeId picks the DREntity row, whose AssetName is turned into the asset path.
            DREntity drEntity = GameEntry.DataTable.GetDataTable<DREntity>().GetDataRow(data.TypeId);
            if (drEntity == null)
            {
                // A missing row only logs a warning and returns, so nothing is shown and the
                // caller is not told.
                GameFramework.Log.Warning("Can not load entity id '{0}' from data table.", data.TypeId.ToString());
                return;
            }

            // data is passed as the user data, so the logic class receives the same object when
            // the entity is shown.
            entityComponent.ShowEntity(data.Id, logicType, AssetUtility.GetEntityAsset(drEntity.AssetName), entityGroup, data);
        }
        /// <summary>
        /// 显示玩家
        /// </summary>
        public static void ShowPlayer(this EntityComponent entityComponent, PlayerData data)
        {
            ShowEntity(entityComponent, typeof(Player), "Player", data);
        }
        public static void ShowMonster(this EntityComponent entityComponent, MonsterData data)
        {
            ShowEntity(entityComponent, typeof(Monster), "Monster", data);
        }
        public static void ShowAircraft(this EntityComponent entityComponent, AircraftData data)
        {
            ShowEntity(entityComponent, typeof(Aircraft), "Aircraft", data);
        }
        public static void ShowStageProperty(this EntityComponent entityComponent,StagePropertyData data)
        {
            ShowEntity(entityComponent, typeof(StageProperty), "StageProperty", data);
        }
        public static void ShowBoss(this EntityComponent entityComponent, BossData data)
        {
            ShowEntity(entityComponent, typeof(Boss), "Boss", data);
        }
        public static void ShowBossSkill(this EntityComponent entityComponent, BossSkillData data)
        {
            ShowEntity(entityComponent, typeof(BossSkill), "BossSkill", data);
        }
        public static void ShowMapCamera(this EntityComponent entityComponent, MapCameraData data)
        {
            ShowEntity(entityComponent, typeof(MapCamera), "MapCamera", data);
        }

        public static void ShowHitEffect(this EntityComponent entityComponent, EffectData data)
        {
            ShowEntity(entityComponent, typeof(HitEffect), "HitEffect", data);

        }
        public static void ShowBullet(this EntityComponent entityComponent, BulletData data)

        {
            ShowEntity(entityComponent, typeof(Bullet), "Bullet", data);

        }
        /// <summary>
        /// 汽车爆炸效果
        /// </summary>
        public static void ShowCarEffect(this EntityComponent entityComponent, CarBoomEffectData data)

        {

            // Car explosions use the group "Boom" rather than a group named after the logic class
            // as the other methods do.
            ShowEntity(entityComponent, typeof(CarBoomEffect), "Boom", data);

        }
        public static int GenerateSerialId(this EntityComponent entityComponent)
        {
            // Pre-decrement, so calls return -1, -2, -3 and so on; the counter is static, so every
            // component shares it.
            return --s_SerialId;
        }
    }

}
