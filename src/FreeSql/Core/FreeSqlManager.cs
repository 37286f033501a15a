/*
 * Caches FreeSql clients per pair of connection string and data type, so one connection string can
 * hold separate SqlServer and OdbcSqlServer clients. RegisterAndReturn builds a client through
 * CreateBuilder and stores it, while Get only reads the cache. A pair must therefore be registered
 * before Get, which otherwise throws KeyNotFoundException; ContainsConnection allows checking
 * first.
 */
using System;
using System.Collections.Concurrent;
using FreeSql;

namespace VellaRo.FreeSql.Core
{
    /// <summary>
    /// FreeSql client 管理器, 按连接字符串和数据库类型保存 client
    /// </summary>
    public class FreeSqlManager
    {
        private readonly ConcurrentDictionary<(string, DataType), IFreeSql> _clients = new();

        /// <summary>
        /// 是否已有该连接的 client
        /// </summary>
        public bool ContainsConnection(string connectionString, DataType dataType) => _clients.ContainsKey((connectionString, dataType));

        /// <summary>
        /// 获取已保存的 client
        /// </summary>
        public IFreeSql Get(string connectionString, DataType dataType) => _clients[(connectionString, dataType)];

        /// <summary>
        /// 获取已保存的 client, 作为上下文的 client
        /// </summary>
        public IFreeSql<TContext> Get<TContext>(string connectionString, DataType dataType) => (IFreeSql<TContext>)Get(connectionString, dataType);

        /// <summary>
        /// 创建、保存并返回 client
        /// </summary>
        public IFreeSql RegisterAndReturn(string connectionString, DataType dataType, Func<FreeSqlBuilder, FreeSqlBuilder> freeSqlBuilderFunc = null) =>
            _clients[(connectionString, dataType)] = CreateBuilder(connectionString, dataType, freeSqlBuilderFunc).Build();

        /// <summary>
        /// 创建、保存并返回上下文的 client
        /// </summary>
        public IFreeSql<TContext> RegisterAndReturn<TContext>(string connectionString, DataType dataType, Func<FreeSqlBuilder, FreeSqlBuilder> freeSqlBuilderFunc = null)
        {
            // Building with Build<TContext> makes the stored client an IFreeSql<TContext>, which
            // Get<TContext> relies on; a pair stored through the plain overload fails that cast
            // with InvalidCastException.
            var client = CreateBuilder(connectionString, dataType, freeSqlBuilderFunc).Build<TContext>();
            // Registering the same pair again replaces the kept client, so later Get calls see
            // only the newest one.
            _clients[(connectionString, dataType)] = client;
            return client;
        }

        private static FreeSqlBuilder CreateBuilder(string connectionString, DataType dataType, Func<FreeSqlBuilder, FreeSqlBuilder> freeSqlBuilderFunc)
        {
            var builder = new FreeSqlBuilder().UseConnectionString(dataType, connectionString);
            // The func may return the same builder or another one, and whatever it returns is what
            // gets built; the connection string was set only on the original builder.
            return freeSqlBuilderFunc is null ? builder : freeSqlBuilderFunc(builder);
        }
    }
}
