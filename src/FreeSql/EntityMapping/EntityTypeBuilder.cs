/*
 * Gives maps a typed, chainable way to write settings for TEntity into an ICodeFirst. ToTable
 * writes the table name at once through ConfigEntity, and Property returns a PropertyBuilder bound
 * to the same ICodeFirst and the chosen property.
 */
using System;
using System.Linq.Expressions;
using FreeSql;

namespace VellaRo.FreeSql.EntityMapping
{
    /// <summary>
    /// 实体类型构建器, 写入 <see cref="ICodeFirst"/>
    /// </summary>
    /// <typeparam name="TEntity"></typeparam>
    public class EntityTypeBuilder<TEntity>
    {
        private readonly ICodeFirst _codeFirst;

        /// <summary>
        /// <inheritdoc cref="EntityTypeBuilder{TEntity}"/>
        /// </summary>
        public EntityTypeBuilder(ICodeFirst codeFirst)
        {
            _codeFirst = codeFirst;
        }

        /// <summary>
        /// 映射表名
        /// </summary>
        public EntityTypeBuilder<TEntity> ToTable(string name)
        {
            // Each call configures the entity again, so calling ToTable twice leaves the later
            // name.
            _codeFirst.ConfigEntity<TEntity>(t => t.Name(name));
            return this;
        }

        /// <summary>
        /// 属性
        /// </summary>
        public PropertyBuilder<TEntity, TProperty> Property<TProperty>(Expression<Func<TEntity, TProperty>> property) =>
            new(_codeFirst, property);
    }
}
