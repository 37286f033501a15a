namespace VellaRo.Models
{
    /// <summary>
    /// 实体
    /// </summary>
    public interface IEntity
    {
    }
}
