/*
 * Wraps a ServiceDescriptor whose factory ignores the provider and returns the captured instance.
 * Even a Scoped or Transient lifetime therefore yields that one object, and the lifetime is cast
 * straight from DependencyLifetimeType.
 */
using Microsoft.Extensions.DependencyInjection;

namespace VellaRo.Dependency
{
    /// <summary>
    /// 依赖代理描述
    /// </summary>
    public class DependencyProxyDescriptor
    {
        private DependencyProxyDescriptor(ServiceDescriptor descriptor)
        {
            Descriptor = descriptor;
        }

        internal ServiceDescriptor Descriptor { get; }

        /// <summary>
        /// 为给定实例创建服务描述
        /// </summary>
        public static DependencyProxyDescriptor CreateForService<TService>(TService instance, DependencyLifetimeType lifetimeType) =>
            new(new ServiceDescriptor(typeof(TService), _ => instance, (ServiceLifetime)lifetimeType));
    }
}
