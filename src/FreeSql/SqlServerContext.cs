/*
 * Base context for SQL Server that hands its typed IFreeSql<TDbContext> client to FreeSql's
 * context builder. When the model is created, it runs every ISqlServerEntityMap instance the
 * scanner returns for TDbContext against that client and its code-first API. The marker type is
 * held in a static field shared by all contexts with the same TDbContext.
 */
using System;
using VellaRo.FreeSql.EntityMapping;
using FreeSql;

namespace VellaRo.FreeSql
{
    /// <summary>
    /// SqlServer 环境
    /// </summary>
    /// <typeparam name="TDbContext">环境类型</typeparam>
    public abstract class SqlServerContext<TDbContext> : FreeSqlContext, ISqlServerDbContext where TDbContext : FreeSqlContext, ISqlServerDbContext, IFreeSqlContext
    {
        #region Type

        /// <summary>
        /// 映射类型
        /// </summary>
        private static readonly Type _typeMapType = typeof(ISqlServerEntityMap);

        #endregion

        #region OnCtor

        /// <summary>
        /// <inheritdoc cref="SqlServerContext{TDbContext}"/>
        /// </summary>
        protected SqlServerContext(IFreeSql<TDbContext> freeSql) : base(freeSql)
        {
        }

        #endregion

        #region Configurate

        /// <summary>
        /// <inheritdoc cref="FreeSqlContext.OnConfiguring(FreeSqlContextOptionsBuilder)"/>
        /// </summary>
        protected override void OnConfiguring(FreeSqlContextOptionsBuilder builder)
        {
            // Binds the context to the client passed into the constructor instead of building a
            // new one.
            builder.UseFreeSql(_freeSql);
        }

        /// <summary>
        /// 实体类型映射配置
        /// </summary>
        /// <param name="codeFirst"> </param>
        protected override void OnModelCreating(ICodeFirst codeFirst)
        {
            // The using declaration disposes the scanner once the loop below has finished.
            using var scanner = new EntityMapScanner<TDbContext>(_typeMapType);

            //运行映射配置
            foreach (var map in scanner.ScanAndReturnInstances())
            {
                // The null-conditional call skips null entries that the scanner returns rather
                // than throwing.
                map?.Map(_freeSql, codeFirst);
            }
        }

        #endregion
    }
}
