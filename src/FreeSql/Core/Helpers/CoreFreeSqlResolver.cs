using FreeSql;

namespace VellaRo.FreeSql.Core.Helpers
{
    /// <summary>
    /// 进程内共用的 client 解析器
    /// </summary>
    public static class CoreFreeSqlResolver
    {
        private static IFreeSqlGetter _getter;

        /// <summary>
        /// 管理器
        /// </summary>
        public static FreeSqlManager Manager { get; private set; }

        /// <summary>
        /// 是否已初始化
        /// </summary>
        public static bool HasInit => Manager != null;

        /// <summary>
        /// 初始化
        /// </summary>
        public static void Init(FreeSqlManager manager, IFreeSqlGetter getter)
        {
            Manager = manager;
            _getter = getter;
        }

        /// <summary>
        /// 获取该连接的 client
        /// </summary>
        public static IFreeSql Resolve(string connectionString, DataType dataType) => _getter.Resolve(connectionString, dataType);
    }
}
