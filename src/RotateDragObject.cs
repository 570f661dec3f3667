using UnityEngine;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 换装界面的拖动区域。水平拖动时目标绕Y轴旋转。
    /// </summary>
    public class RotateDragObject : AbsDragObject
    {
        [SerializeField] private float rotateSpeed = 0.5f;

        /// <summary>
        /// 拖动事件，deltaX 为本次水平拖动的距离。
        /// </summary>
        public void OnDrag(float deltaX)
        {
            // Until the dressing room shows the player there is nothing to turn.
            if (target == null)
            {
                return;
            }

            target.Rotate(Vector3.up, -deltaX * rotateSpeed);
        }
    }
}
