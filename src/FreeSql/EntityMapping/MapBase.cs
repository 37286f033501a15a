/*
 * Base class for entity maps. Map wraps the given ICodeFirst in an EntityTypeBuilder and runs
 * MapTable, then MapVersion, and both do nothing unless a subclass overrides them. The class
 * constraints limit maps to IEntity classes that have a parameterless constructor.
 */
using VellaRo.Models;
using FreeSql;

namespace VellaRo.FreeSql.EntityMapping
{
    /// <summary>
    /// 映射基类
    /// </summary>
    /// <typeparam name="TEntity"></typeparam>
    public abstract class MapBase<TEntity> : IEntityMap where TEntity : class, IEntity, new()
    {
        /// <inheritdoc />
        public void Map(IFreeSql freeSql, ICodeFirst codeFirst)
        {
            var builder = new EntityTypeBuilder<TEntity>(codeFirst);
            MapTable(builder);
            MapVersion(builder);
        }

        /// <summary>
        /// 映射表
        /// </summary>
        protected virtual void MapTable(EntityTypeBuilder<TEntity> builder)
        {
        }

        /// <summary>
        /// 映射版本号
        /// </summary>
        protected virtual void MapVersion(EntityTypeBuilder<TEntity> builder)
        {
        }
    }
}
