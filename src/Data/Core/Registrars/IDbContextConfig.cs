using System;
using VellaRo.Dependency;

namespace VellaRo.Data.Core.Registrars
{
    /// <summary>
    /// 数据库上下文配置
    /// </summary>
    public interface IDbContextConfig
    {
        /// <summary>
        /// 在依赖注册器上执行注册操作
        /// </summary>
        IDbContextConfig Configure(Action<DependencyProxyRegister> action);
    }
}
