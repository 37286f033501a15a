using VellaRo.Models;

namespace VellaRo.FreeSql.EntityMapping
{
    /// <summary>
    /// 实体映射类
    /// </summary>
    /// <typeparam name="TEntity"></typeparam>
    public abstract class EntityMap<TEntity> : MapBase<TEntity>, ISqlServerEntityMap where TEntity : class, IEntity, new()
    {
        #region OnCtor

        /// <summary>
        /// <inheritdoc cref="EntityMap{TEntity}"/>
        /// </summary>
        protected EntityMap() { }

        #endregion
    }
}
