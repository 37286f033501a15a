namespace VellaRo.FreeSql.EntityMapping
{
    /// <summary>
    /// SqlServer 实体映射
    /// </summary>
    public interface ISqlServerEntityMap : IEntityMap
    {
    }
}
