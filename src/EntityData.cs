/*
 * Serializable data that an entity is shown with: the entity id and table type id are fixed at
 * construction, while position and rotation are settable and default to the origin and no
 * rotation. Entity.OnShow reads position and rotation to place the object, and subclasses such as
 * MapCameraData add nothing beyond the constructor.
 */
using UnityEngine;

namespace DeformedSteelSpider
{
    [System.Serializable]
    public abstract class EntityData
    {
        [SerializeField]
        private int m_Id = 0;

        [SerializeField]
        private int m_TypeId = 0;

        [SerializeField]
        private Vector3 m_Position = Vector3.zero;

        [SerializeField]
        private Quaternion m_Rotation = Quaternion.identity;

        /// <summary>
        /// The two ids are set only here; there are no setters, so a different id needs a new
        /// object.
        /// </summary>
        public EntityData(int entityId, int typeId)
        {
            m_Id = entityId;
            m_TypeId = typeId;
        }

        /// <summary>
        /// 实体编号。
        /// </summary>
        public int Id
        {
            get
            {
                return m_Id;
            }
        }

        /// <summary>
        /// 实体类型编号，即实体表的行编号。
        /// </summary>
        public int TypeId
        {
            get
            {
                return m_TypeId;
            }
        }

        /// <summary>
        /// 实体位置。
        /// </summary>
        public Vector3 Position
        {
            get
            {
                return m_Position;
            }
            set
            {
                m_Position = value;
            }
        }

        /// <summary>
        /// 实体朝向。
        /// </summary>
        public Quaternion Rotation
        {
            get
            {
                return m_Rotation;
            }
            set
            {
                m_Rotation = value;
            }
        }
    }
}
