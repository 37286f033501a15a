/*
 * Lets registrations be chained on one DependencyProxyRegister: Configure runs each action on that
 * same register in call order and returns this instance for the next call.
 */
using System;
using VellaRo.Dependency;

namespace VellaRo.Data.Core.Registrars
{
    /// <summary>
    /// 基于 <see cref="DependencyProxyRegister"/> 的数据库上下文配置
    /// </summary>
    public class DbContextConfig : IDbContextConfig
    {
        private readonly DependencyProxyRegister _register;

        /// <summary>
        /// <inheritdoc cref="DbContextConfig"/>
        /// </summary>
        public DbContextConfig(DependencyProxyRegister register)
        {
            _register = register;
        }

        /// <inheritdoc />
        public IDbContextConfig Configure(Action<DependencyProxyRegister> action)
        {
            action(_register);
            return this;
        }
    }
}
