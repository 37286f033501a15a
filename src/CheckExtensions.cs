using System;

namespace VellaRo
{
    /// <summary>
    /// 参数检查扩展
    /// </summary>
    public static class CheckExtensions
    {
        /// <summary>
        /// 为 null 时抛出 <see cref="ArgumentNullException"/>
        /// </summary>
        public static void CheckNull(this object value, string name)
        {
            if (value is null)
            {
                throw new ArgumentNullException(name);
            }
        }
    }
}
