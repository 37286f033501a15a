namespace VellaRo.Data.Common.UnitOfWork
{
    /// <summary>
    /// 事务包装器
    /// </summary>
    public interface ITransactionWrapper
    {
    }
}
