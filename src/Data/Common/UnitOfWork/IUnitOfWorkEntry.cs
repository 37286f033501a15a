namespace VellaRo.Data.Common.UnitOfWork
{
    /// <summary>
    /// 工作单元入口
    /// </summary>
    public interface IUnitOfWorkEntry
    {
    }
}
