using FreeSql;

namespace VellaRo.FreeSql.Core.Configs
{
    /// <summary>
    /// 配置文件中的 FreeSql 配置
    /// </summary>
    public class FreeSqlConf
    {
        /// <summary>
        /// 连接字符串
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// 命名为选项
        /// </summary>
        public FreeSqlOptions Mark(string name, DataType dataType) => FreeSqlOptions.Create(name, ConnectionString, dataType);

        /// <summary>
        /// 命名为上下文的选项
        /// </summary>
        public FreeSqlOptions<TContext> MarkFor<TContext>(string name, DataType dataType) => FreeSqlOptions.Create<TContext>(name, ConnectionString, dataType);
    }
}
