/*
 * Keeps static spawn and player-tracking state for a match. Init caches the world positions of
 * every object tagged "BornPoint" in the current scene, and GetPositionFromBornPoints picks one at
 * random, falling back to the caller's position when none were found. The player position and
 * sight point are plain static slots, overwritten on each set and readable by any code.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 出生点与玩家位置。出生点是关卡场景里标签为"BornPoint"的物体，没有时用调用方给的位置。
    /// </summary>
    public static class BornPointUtility
    {
        private static readonly List<Vector3> s_BornPoints = new List<Vector3>();

        /// <summary>
        /// 玩家位置，由Player每帧上报。
        /// </summary>
        public static Vector3 PlayerPosition
        {
            get;
            private set;
        }

        /// <summary>
        /// 玩家视线所指的点，由Player每帧上报。
        /// </summary>
        public static Vector3 SightPoint
        {
            get;
            private set;
        }

        /// <summary>
        /// 收集当前场景的出生点，每局开始时调用。
        /// </summary>
        public static void Init()
        {
            s_BornPoints.Clear();
            GameObject[] bornPoints = GameObject.FindGameObjectsWithTag("BornPoint");
            for (int i = 0; i < bornPoints.Length; i++)
            {
                s_BornPoints.Add(bornPoints[i].transform.position);
            }
        }

        /// <summary>
        /// 随机取一个出生点，抬高height；场景没有出生点时返回defaultPosition。
        /// </summary>
        public static Vector3 GetPositionFromBornPoints(float height, Vector3 defaultPosition)
        {
            if (s_BornPoints.Count == 0)
            {
                return defaultPosition;
            }

            // The int overload of Random.Range excludes the upper bound, so with 3 points the
            // index is 0, 1 or 2, then lifted by height.
            return s_BornPoints[Random.Range(0, s_BornPoints.Count)] + Vector3.up * height;
        }

        /// <summary>
        /// 空中的随机点，飞行怪物在高度40到60之间巡逻。
        /// </summary>
        public static Vector3 GetRandomFlyPoint()
        {
            // Integer ranges exclude the top value, so x and z fall in -80..79 and y in 40..60.
            return new Vector3(Random.Range(-80, 80), Random.Range(40, 61), Random.Range(-80, 80));
        }

        public static void SetSightPoint(Vector3 sightPoint)
        {
            SightPoint = sightPoint;
        }

        public static void SetPlayerPosition(Vector3 playerPosition)
        {
            PlayerPosition = playerPosition;
        }
    }
}
