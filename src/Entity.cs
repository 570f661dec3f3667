/*
 * Base entity logic that, each time it is shown, takes the EntityData passed as user data and
 * places the object at that data's position and rotation. When the user data is missing or of
 * another type, an error is logged and placement is skipped.
 */
using GameFramework;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 游戏实体逻辑基类。
    /// </summary>
    public abstract class Entity : EntityLogic
    {
        [SerializeField]
        private EntityData m_EntityData = null;

        /// <summary>
        /// 实体编号，即框架实体的编号。
        /// </summary>
        public int Id
        {
            get
            {
                return Entity.Id;
            }
        }

        protected override void OnShow(object userData)
        {
            base.OnShow(userData);

            m_EntityData = userData as EntityData;
            if (m_EntityData == null)
            {
                Log.Error("Entity data is invalid.");
                return;
            }

            // 显示时按实体数据摆放位置和朝向
            CachedTransform.localPosition = m_EntityData.Position;
            // Both values are applied as local values, so they are relative to the entity's parent
            // when it has one.
            CachedTransform.localRotation = m_EntityData.Rotation;
        }
    }
}
