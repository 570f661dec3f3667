using UnityEngine;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 战机引擎
    /// </summary>
    public class PlayerEngine : MonoBehaviour
    {
    }
}
