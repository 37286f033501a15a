using FreeSql;

namespace VellaRo.FreeSql.Core
{
    /// <summary>
    /// 通过 <see cref="FreeSqlManager"/> 获取 client
    /// </summary>
    public class FreeSqlGetter : IFreeSqlGetter
    {
        private readonly FreeSqlManager _manager;

        /// <summary>
        /// <inheritdoc cref="FreeSqlGetter"/>
        /// </summary>
        public FreeSqlGetter(FreeSqlManager manager)
        {
            _manager = manager;
        }

        /// <inheritdoc />
        public IFreeSql Resolve(string connectionString, DataType dataType) => _manager.Get(connectionString, dataType);
    }
}
