/*
 * Contract for non-entity objects that react when attacked; the attacker's transform is passed in.
 */
using UnityEngine;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 可被玩家攻击的非实体物体
    /// </summary>
    public interface ICanAttackedObject
    {
        void OnAttacked(Transform attacker);
    }
}
