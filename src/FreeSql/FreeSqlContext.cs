using VellaRo.Data.Common;
using FreeSql;

namespace VellaRo.FreeSql
{
    /// <summary>
    /// FreeSql 上下文
    /// </summary>
    public abstract class FreeSqlContext : IFreeSqlContext, IStoreContext
    {
        /// <summary>
        /// client
        /// </summary>
        protected readonly IFreeSql _freeSql;

        /// <summary>
        /// <inheritdoc cref="FreeSqlContext"/>
        /// </summary>
        protected FreeSqlContext(IFreeSql freeSql)
        {
            _freeSql = freeSql;

            // The model is built when the context is made, on the client that OnConfiguring chose.
            var builder = new FreeSqlContextOptionsBuilder();
            OnConfiguring(builder);
            OnModelCreating((builder.Orm ?? _freeSql).CodeFirst);
        }

        /// <summary>
        /// 配置上下文
        /// </summary>
        protected virtual void OnConfiguring(FreeSqlContextOptionsBuilder builder)
        {
        }

        /// <summary>
        /// 实体类型映射配置
        /// </summary>
        protected virtual void OnModelCreating(ICodeFirst codeFirst)
        {
        }
    }
}
