using VellaRo.Data.Common.UnitOfWork;

namespace VellaRo.FreeSql.Core.UnitOfWork
{
    /// <summary>
    /// FreeSql 事务包装器
    /// </summary>
    public class FreeSqlTransactionWrapper : ITransactionWrapper
    {
    }
}
