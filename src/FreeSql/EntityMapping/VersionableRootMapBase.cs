using VellaRo.Models;
using VellaRo.Models.Descriptors.EntityDescriptors;

namespace VellaRo.FreeSql.EntityMapping
{
    /// <summary>
    /// 带版本号的聚合根映射基类
    /// </summary>
    /// <typeparam name="TEntity"></typeparam>
    public abstract class VersionableRootMapBase<TEntity> : MapBase<TEntity> where TEntity : class, IEntity, IVersionable, new()
    {
    }
}
