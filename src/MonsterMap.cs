/*
 * Keeps a minimap marker within a horizontal radius of the player, so a distant target shows at
 * the edge and points its way; a radius of zero or less turns this off.
 */
using UnityEngine;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 小地图图标：离玩家超过最大距离时贴在最大距离处，指示方向
    /// </summary>
    public class MonsterMap : MonoBehaviour
    {
        private float maxDistance;

        public void Reset()
        {
            maxDistance = 0f;
            transform.localPosition = Vector3.zero;
        }

        public void SetMaxDistance(float distance)
        {
            maxDistance = distance;
        }

        private void Update()
        {
            if (maxDistance <= 0f)
            {
                return;
            }
            // Snapping back first means the distance is measured from the parent's origin, not
            // from last frame's clamped spot.
            transform.localPosition = Vector3.zero;
            Vector3 playerPosition = BornPointUtility.PlayerPosition;
            Vector3 offset = transform.position - playerPosition;
            offset.y = 0;
            if (offset.magnitude > maxDistance)
            {
                // E.g. an offset of (30,0,40) has length 50; with radius 10 the marker lands at
                // player + (6,0,8).
                Vector3 mapPosition = playerPosition + offset.normalized * maxDistance;
                mapPosition.y = transform.position.y;
                transform.position = mapPosition;
            }
        }
    }
}
