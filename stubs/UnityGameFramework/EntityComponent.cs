// Stand-in for Game Framework's entities (UnityGameFramework.Runtime.EntityComponent, Entity, EntityLogic): ShowEntity
// instantiates the entity prefab at once under its group object, gives it an Entity and its logic component and
// calls OnInit and OnShow; HideEntity calls OnHide and destroys it; shown entities get OnUpdate every frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class Entity : MonoBehaviour
    {
        internal Entity m_Parent;
        internal readonly List<Entity> m_Children = new List<Entity>();

        public int Id { get; internal set; }
        public EntityLogic Logic { get; internal set; }
    }

    public abstract class EntityLogic : LogicBase
    {
        private Transform m_CachedTransform;

        public Entity Entity { get; internal set; }
        public Transform CachedTransform { get { if (m_CachedTransform == null) m_CachedTransform = transform; return m_CachedTransform; } }

        protected internal virtual void OnShow(object userData) { SetAvailable(true); }

        protected internal virtual void OnHide(object userData) { SetAvailable(false); }
    }

    public sealed class EntityComponent : GameFrameworkComponent
    {
        private readonly List<Entity> m_Entities = new List<Entity>();
        private readonly Dictionary<string, Transform> m_Groups = new Dictionary<string, Transform>();

        public bool HasEntity(int entityId) { return GetEntity(entityId) != null; }

        public Entity GetEntity(int entityId) { return m_Entities.Find(e => e.Id == entityId); }

        public Entity[] GetAllLoadedEntities() { return m_Entities.ToArray(); }

        public void ShowEntity(int entityId, Type entityLogicType, string entityAssetName, string entityGroupName, object userData)
        {
            if (HasEntity(entityId))
            {
                throw new Exception(string.Format("Entity id '{0}' is already exist.", entityId));
            }
            GameObject prefab = PlayerHost.LoadAsset(entityAssetName) as GameObject;
            if (prefab == null)
            {
                string errorMessage = "Can not load entity asset '" + entityAssetName + "'.";
                GameFramework.Log.Warning(errorMessage);
                GameEntry.GetComponent<EventComponent>().Fire(this, ShowEntityFailureEventArgs.Create(errorMessage));
                return;
            }
            GameObject instance = Instantiate(prefab, GetGroup(entityGroupName));
            Entity entity = instance.GetOrAddComponent<Entity>();
            EntityLogic logic = (EntityLogic)(instance.GetComponent(entityLogicType) ?? instance.AddComponent(entityLogicType));
            entity.Id = entityId;
            entity.Logic = logic;
            logic.Entity = entity;
            m_Entities.Add(entity);
            logic.OnInit(userData);
            logic.OnShow(userData);
            GameEntry.GetComponent<EventComponent>().Fire(this, ShowEntitySuccessEventArgs.Create(entity, entityLogicType));
        }

        // Attached children are hidden first, as the child entities of a hidden entity.
        public void HideEntity(Entity entity, object userData = null)
        {
            if (!m_Entities.Contains(entity))
            {
                GameFramework.Log.Warning("Entity '{0}' is not shown.", entity == null ? "null" : entity.Id.ToString());
                return;
            }
            foreach (Entity child in entity.m_Children.ToArray())
            {
                HideEntity(child, userData);
            }
            if (entity.m_Parent != null)
            {
                entity.m_Parent.m_Children.Remove(entity);
                entity.m_Parent = null;
            }
            m_Entities.Remove(entity);
            entity.Logic.OnHide(userData);
            Destroy(entity.gameObject);
        }

        // Nothing stays loading here: ShowEntity instantiates at once.
        public void HideAllLoadingEntities() { }

        public void HideAllLoadedEntities()
        {
            foreach (Entity entity in m_Entities.ToArray())
            {
                if (m_Entities.Contains(entity))
                {
                    HideEntity(entity);
                }
            }
        }

        // Parents the child under the owner's transform (or the child transform at parentTransformPath).
        public void AttachEntity(Entity childEntity, int parentEntityId, string parentTransformPath = null, object userData = null)
        {
            Entity parentEntity = GetEntity(parentEntityId);
            if (childEntity == null || parentEntity == null)
            {
                GameFramework.Log.Warning("Can not attach entity to '{0}'.", parentEntityId);
                return;
            }
            Transform parentTransform = string.IsNullOrEmpty(parentTransformPath) ? parentEntity.transform : parentEntity.transform.Find(parentTransformPath);
            if (parentTransform == null)
            {
                GameFramework.Log.Warning("Can not find transform path '{0}' under entity '{1}'.", parentTransformPath, parentEntityId);
                parentTransform = parentEntity.transform;
            }
            if (childEntity.m_Parent != null)
            {
                childEntity.m_Parent.m_Children.Remove(childEntity);
            }
            childEntity.m_Parent = parentEntity;
            parentEntity.m_Children.Add(childEntity);
            childEntity.transform.SetParent(parentTransform);
        }

        private Transform GetGroup(string entityGroupName)
        {
            Transform group;
            if (!m_Groups.TryGetValue(entityGroupName, out group))
            {
                group = new GameObject("Entity Group - " + entityGroupName).transform;
                group.SetParent(transform);
                m_Groups.Add(entityGroupName, group);
            }
            return group;
        }

        private void Update()
        {
            LogicBase.UpdateAll(m_Entities, e => e.Logic);
        }
    }
}
