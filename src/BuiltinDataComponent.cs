/*
 * Exposes one Inspector-set version-check URL through a read-only property; the class itself never
 * changes the field.
 */
using UnityEngine;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 内置数据组件，保存启动时需要的数据（版本文件地址）。
    /// </summary>
    public class BuiltinDataComponent : GameFrameworkComponent
    {
        [SerializeField]
        private string m_CheckVersionUrl = null;

        /// <summary>
        /// 版本文件地址，由启动器预制体设置。
        /// </summary>
        public string CheckVersionUrl
        {
            get
            {
                return m_CheckVersionUrl;
            }
        }
    }
}
