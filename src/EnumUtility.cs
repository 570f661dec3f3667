/*
 * Casts a data-table integer to enum T with Enum.ToObject, e.g. 2 gives CampType.Enemy.
 */
namespace DeformedSteelSpider
{
    public static class EnumUtility
    {
        /// <summary>
        /// 把数据表中的整数转换为枚举。
        /// </summary>
        public static T IntConvertToEnum<T>(this int value) where T : struct
        {
            return (T)System.Enum.ToObject(typeof(T), value);
        }
    }
}
