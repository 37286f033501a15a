namespace VellaRo.Data.Common
{
    /// <summary>
    /// 存储上下文
    /// </summary>
    public interface IStoreContext
    {
    }
}
