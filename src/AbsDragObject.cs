using UnityEngine;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 拖动对象基类。拖动时操作由 SetTarget 指定的目标。
    /// </summary>
    public abstract class AbsDragObject : MonoBehaviour
    {
        protected Transform target;

        /// <summary>
        /// 设置拖动的目标
        /// </summary>
        public void SetTarget(Transform target)
        {
            this.target = target;
        }
    }
}
