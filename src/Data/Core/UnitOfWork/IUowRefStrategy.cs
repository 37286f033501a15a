namespace VellaRo.Data.Core.UnitOfWork
{
    /// <summary>
    /// 工作单元引用策略
    /// </summary>
    public interface IUowRefStrategy
    {
    }
}
