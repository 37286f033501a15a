namespace VellaRo.FreeSql
{
    /// <summary>
    /// FreeSql 上下文
    /// </summary>
    public interface IFreeSqlContext
    {
    }
}
