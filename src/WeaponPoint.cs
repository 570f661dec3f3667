using UnityEngine;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 武器挂点
    /// </summary>
    public class WeaponPoint : MonoBehaviour
    {
    }
}
