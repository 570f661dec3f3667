/*
 * Eased interpolation; at value 0.5, Sinerp(0, 10) gives about 7.07 and Coserp(0, 10) about 2.93,
 * and Mathf.Lerp clamps the factor to 0..1.
 */
using UnityEngine;

namespace DeformedSteelSpider
{
    public static class MathUtilities
    {
        /// <summary>
        /// 正弦插值：开始快，结束慢。
        /// </summary>
        public static float Sinerp(float start, float end, float value)
        {
            return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
        }

        /// <summary>
        /// 余弦插值：开始慢，结束快。
        /// </summary>
        public static float Coserp(float start, float end, float value)
        {
            return Mathf.Lerp(start, end, 1f - Mathf.Cos(value * Mathf.PI * 0.5f));
        }
    }
}
