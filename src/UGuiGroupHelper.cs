/*
 * Gives each UI group its own Canvas with a sorting order of depth × DepthFactor, so a group with
 * a greater depth draws above groups with lower depths. The group's RectTransform is stretched to
 * fill its parent. Awake creates the canvas that SetDepth writes to, and Start applies the stored
 * depth again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    /// <summary>
    /// UGUI界面组辅助器。
    /// </summary>
    public class UGuiGroupHelper : UIGroupHelperBase
    {
        /// <summary>
        /// 界面深度系数
        /// </summary>
        public const int DepthFactor = 10000;

        /// <summary>
        /// 界面深度。
        /// </summary>
        private int m_Depth = 0;

        /// <summary>
        /// 画布对象缓存  
        /// </summary>
        private Canvas m_CachedCanvas = null;

        /// <summary>
        /// 设置界面组深度。
        /// </summary>
        /// <param name="depth">界面组深度。</param>
        public override void SetDepth(int depth)
        {
            m_Depth = depth;

            // Without overrideSorting a nested Canvas ignores its own sortingOrder and uses its
            // parent's.
            m_CachedCanvas.overrideSorting = true;
            // For example, depth 2 gives a sortingOrder of 20000.
            m_CachedCanvas.sortingOrder = DepthFactor * depth;
        }

        /// <summary>
        /// 唤醒游戏对象
        /// </summary>
        private void Awake()
        {
            //处理画布对象
            m_CachedCanvas = gameObject.GetOrAddComponent<Canvas>();   //画布对象
            // A GraphicRaycaster lets the UI elements under this canvas receive pointer input.
            gameObject.GetOrAddComponent<GraphicRaycaster>();          //追加射线检测对象
        }

        /// <summary>
        /// 启动游戏对象
        /// </summary>
        private void Start()
        {
            m_CachedCanvas.overrideSorting = true;
            // Reapplies the stored depth, which keeps a SetDepth call made before Start in effect.
            m_CachedCanvas.sortingOrder = DepthFactor * m_Depth;

            //处理矩形转换
            RectTransform t = GetComponent<RectTransform>();
            // Anchoring from (0,0) to (1,1) with a zero size delta and a zero offset makes the
            // rect exactly cover its parent.
            t.anchorMin = Vector2.zero;
            t.anchorMax = Vector2.one;
            t.anchoredPosition = Vector2.zero;
            t.sizeDelta = Vector2.zero;
        }
    }
}
