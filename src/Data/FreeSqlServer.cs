/*
 * Returns a FreeSql client for a connection string, either as native SQL Server or as ODBC SQL
 * Server, and reuses any client the shared CoreFreeSqlResolver manager already holds. Both methods
 * follow the same check-then-register path, keyed on connection string plus data type. So one
 * string can yield two separate clients, one per type, and freeSqlBuilderFunc only takes effect
 * when a new client is registered.
 */
using System;
using VellaRo.FreeSql.Core;
using VellaRo.FreeSql.Core.Helpers;
using FreeSql;

namespace VellaRo.Data
{
    /// <summary>
    /// SqlServer
    /// </summary>
    public static class FreeSqlServer
    {
        #region Method

        /// <summary>
        /// 获取对应链接的client
        /// </summary>
        /// <param name="connectionString">链接字符串</param>
        /// <param name="freeSqlBuilderFunc">自定义设定函数</param>
        /// <returns></returns>
        public static IFreeSql GetClient(string connectionString, Func<FreeSqlBuilder, FreeSqlBuilder> freeSqlBuilderFunc = null)
        {
            // The manager is process-wide static state, shared with every other caller that
            // registers clients through CoreFreeSqlResolver.
            var manager = CoreFreeSqlResolver.Manager;

            if (manager.ContainsConnection(connectionString, DataType.SqlServer))
            {
                // The builder function is ignored on this path, so a second call cannot change an
                // existing client's settings.
                return CoreFreeSqlResolver.Resolve(connectionString, DataType.SqlServer);
            }

            return manager.RegisterAndReturn(connectionString, DataType.SqlServer, freeSqlBuilderFunc);
        }

        /// <summary>
        /// 获取对应链接的 odbc client
        /// </summary>
        /// <param name="connectionString">链接字符串</param>
        /// <param name="freeSqlBuilderFunc">自定义设定函数</param>
        /// <returns></returns>
        public static IFreeSql GetOdbcClient(string connectionString, Func<FreeSqlBuilder, FreeSqlBuilder> freeSqlBuilderFunc = null)
        {
            var manager = CoreFreeSqlResolver.Manager;

            if (manager.ContainsConnection(connectionString, DataType.OdbcSqlServer))
            {
                // The lookup uses DataType.OdbcSqlServer, so an existing native SqlServer client
                // for the same string is not reused here.
                return CoreFreeSqlResolver.Resolve(connectionString, DataType.OdbcSqlServer);
            }

            return manager.RegisterAndReturn(connectionString, DataType.OdbcSqlServer, freeSqlBuilderFunc);
        }

        #endregion
    }
}
