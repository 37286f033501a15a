namespace VellaRo.FreeSql
{
    /// <summary>
    /// FreeSql 上下文选项构建器
    /// </summary>
    public class FreeSqlContextOptionsBuilder
    {
        /// <summary>
        /// 上下文使用的 client
        /// </summary>
        internal IFreeSql Orm { get; private set; }

        /// <summary>
        /// 使用给定的 client
        /// </summary>
        public FreeSqlContextOptionsBuilder UseFreeSql(IFreeSql freeSql)
        {
            Orm = freeSql;
            return this;
        }
    }
}
