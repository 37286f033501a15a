namespace VellaRo.FreeSql.Core.Configs
{
    /// <summary>
    /// 上下文的 FreeSql 选项
    /// </summary>
    /// <typeparam name="TContext"></typeparam>
    public class FreeSqlOptions<TContext> : FreeSqlOptions
    {
    }
}
