using VellaRo.Data.Common.UnitOfWork;

namespace VellaRo.FreeSql.Core.UnitOfWork
{
    /// <summary>
    /// FreeSql 工作单元入口
    /// </summary>
    public class FreeSqlUnitOfWorkEntry : IUnitOfWorkEntry
    {
    }
}
