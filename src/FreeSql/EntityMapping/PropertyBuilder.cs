/*
 * Holds one property expression of TEntity and the ICodeFirst it writes to. AsVersion marks that
 * property as the entity's version column through ConfigEntity and returns the same builder for
 * chaining.
 */
using System;
using System.Linq.Expressions;
using FreeSql;

namespace VellaRo.FreeSql.EntityMapping
{
    /// <summary>
    /// 属性构建器
    /// </summary>
    public class PropertyBuilder<TEntity, TProperty>
    {
        private readonly ICodeFirst _codeFirst;
        private readonly Expression<Func<TEntity, TProperty>> _property;

        /// <summary>
        /// <inheritdoc cref="PropertyBuilder{TEntity, TProperty}"/>
        /// </summary>
        public PropertyBuilder(ICodeFirst codeFirst, Expression<Func<TEntity, TProperty>> property)
        {
            _codeFirst = codeFirst;
            _property = property;
        }

        /// <summary>
        /// 作为版本号列
        /// </summary>
        public PropertyBuilder<TEntity, TProperty> AsVersion()
        {
            // The stored expression is passed on unchanged, for example o => o.Version for Order.
            _codeFirst.ConfigEntity<TEntity>(t => t.Property(_property).IsVersion(true));
            return this;
        }
    }
}
