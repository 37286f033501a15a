namespace VellaRo.FreeSql
{
    /// <summary>
    /// SqlServer 上下文
    /// </summary>
    public interface ISqlServerDbContext
    {
    }
}
