using VellaRo.Data.Core.UnitOfWork;

namespace VellaRo.FreeSql.Core.UnitOfWork
{
    /// <summary>
    /// FreeSql 工作单元引用策略
    /// </summary>
    public class FreeSqlUowRefStrategy : IUowRefStrategy
    {
        /// <summary>
        /// <inheritdoc cref="FreeSqlUowRefStrategy"/>
        /// </summary>
        public FreeSqlUowRefStrategy(IFreeSql freeSql)
        {
            FreeSql = freeSql;
        }

        /// <summary>
        /// 策略使用的 client
        /// </summary>
        public IFreeSql FreeSql { get; }
    }
}
