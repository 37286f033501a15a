/*
 * Base class for fluent mappings of versioned entities. It derives from VersionableRootMapBase and
 * carries the ISqlServerEntityMap marker that SqlServerContext scans for, so subclasses are picked
 * up when the model is created.
 */
using VellaRo.Models;
using VellaRo.Models.Descriptors.EntityDescriptors;
using FreeSql.DataAnnotations;

namespace VellaRo.FreeSql.EntityMapping
{
    /// <summary>
    /// 聚合根映射类
    /// </summary>
    /// <typeparam name="TEntity"></typeparam>
    public abstract class AggregateRootMap<TEntity> : VersionableRootMapBase<TEntity>, ISqlServerEntityMap where TEntity : class, IEntity, IVersionable, new()
    {
        #region OnCtor

        /// <summary>
        /// <inheritdoc cref="AggregateRootMap{TEntity}"/>
        /// </summary>
        protected AggregateRootMap() { }

        #endregion

        #region Override

        /// <summary>
        /// 映射版本号
        /// </summary>
        /// <param name="builder"> </param>
        protected override void MapVersion(EntityTypeBuilder<TEntity> builder)
        {
            // Flags Version as FreeSql's optimistic-lock column, so updates compare and advance
            // it.
            builder.Property(t => t.Version).AsVersion();
        }

        #endregion
    }
}
