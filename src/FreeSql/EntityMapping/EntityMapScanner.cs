/*
 * Finds entity maps by reflection in the assembly that declares TDbContext. Each exported,
 * concrete class assignable to the map type given to the constructor is created through its
 * parameterless constructor. The query is lazy, so every enumeration creates new instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VellaRo.FreeSql.EntityMapping
{
    /// <summary>
    /// 实体映射扫描器: 在上下文所在程序集中查找映射
    /// </summary>
    /// <typeparam name="TDbContext">环境类型</typeparam>
    public class EntityMapScanner<TDbContext> : IDisposable where TDbContext : FreeSqlContext
    {
        /// <summary>
        /// A matching type that does not also implement IEntityMap fails the cast with
        /// InvalidCastException when the result is enumerated.
        /// </summary>
        private readonly Type _mapType;

        /// <summary>
        /// <inheritdoc cref="EntityMapScanner{TDbContext}"/>
        /// </summary>
        public EntityMapScanner(Type mapType)
        {
            _mapType = mapType;
        }

        /// <summary>
        /// 每个实现映射类型的公开非抽象类的实例
        /// </summary>
        public IEnumerable<IEntityMap> ScanAndReturnInstances() =>
            typeof(TDbContext).Assembly.GetExportedTypes()
                .Where(t => t.IsClass && !t.IsAbstract && _mapType.IsAssignableFrom(t))
                .Select(t => (IEntityMap)Activator.CreateInstance(t));

        /// <summary>
        /// 扫描不持有资源
        /// </summary>
        public void Dispose()
        {
        }
    }
}
