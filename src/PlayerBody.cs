using UnityEngine;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 身体网格
    /// </summary>
    public class PlayerBody : MonoBehaviour
    {
    }
}
