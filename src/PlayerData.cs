/*
 * Holds the player entity's runtime stats, copied once from a player table row at construction.
 * Hit points start equal to the row's maximum, and the movement, combat and flight values follow.
 * Within this class MaxHP has the only public setter; the flight and rotation values are set only
 * in the constructor.
 */
using UnityEngine;

namespace DeformedSteelSpider
{
    [System.Serializable]
    public class PlayerData : TargetableObjectData
    {
        /// <summary>
        /// Marked for Unity serialization although private; the constructor overwrites the zero
        /// default.
        /// </summary>
        [SerializeField]
        private int m_MaxHP = 0;

        /// <summary>
        /// 由玩家表的一行生成，生命值从满血开始。
        /// </summary>
        public PlayerData(int entityId, DRPlayer playerInfo, Vector3 position)
            : base(entityId, playerInfo.TypeId, playerInfo.Camp)
        {
            m_MaxHP = playerInfo.MaxHp;
            // HP is assigned after m_MaxHP so the entity starts at full health, e.g. a MaxHp of
            // 100 gives HP 100.
            HP = m_MaxHP;
            MoveSpeed = playerInfo.MoveSpeed;
            AttackPower = playerInfo.AttackPower;
            Defense = playerInfo.Defense;
            FlySpeed = playerInfo.FlySpeed;
            FlyMoveSpeed = playerInfo.FlyMoveSpeed;
            MinFlyHeight = playerInfo.MinFlyHeight;
            MaxFlyHeight = playerInfo.MaxFlyHeight;
            RotateSpeed = playerInfo.RotateSpeed;
            Position = position;
        }

        /// <summary>
        /// 最大生命。
        /// </summary>
        public override int MaxHP
        {
            get
            {
                return m_MaxHP;
            }
            set
            {
                // Changing the maximum leaves the current HP as it is.
                m_MaxHP = value;
            }
        }

        /// <summary>
        /// 旋转速度。
        /// </summary>
        public float RotateSpeed
        {
            get;
            private set;
        }

        /// <summary>
        /// 飞行时的移动速度。
        /// </summary>
        public float FlyMoveSpeed
        {
            get;
            private set;
        }

        /// <summary>
        /// 升降速度。
        /// </summary>
        public float FlySpeed
        {
            get;
            private set;
        }

        /// <summary>
        /// 最低飞行高度。
        /// </summary>
        public float MinFlyHeight
        {
            get;
            private set;
        }

        /// <summary>
        /// 最高飞行高度。
        /// </summary>
        public float MaxFlyHeight
        {
            get;
            private set;
        }
    }
}
