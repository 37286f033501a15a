using FreeSql;

namespace VellaRo.FreeSql.Core
{
    /// <summary>
    /// FreeSql client 获取器
    /// </summary>
    public interface IFreeSqlGetter
    {
        /// <summary>
        /// 获取该连接的 client
        /// </summary>
        IFreeSql Resolve(string connectionString, DataType dataType);
    }
}
