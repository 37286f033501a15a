/*
 * Forwards registrations to the IServiceCollection it was given, which the caller later builds
 * into a provider. Each method adds a new entry without looking for an existing one, so
 * registering a service twice keeps both and the container resolves the last. Register unwraps the
 * ServiceDescriptor held inside a DependencyProxyDescriptor.
 */
using Microsoft.Extensions.DependencyInjection;

namespace VellaRo.Dependency
{
    /// <summary>
    /// 依赖代理注册器, 注册到 <see cref="IServiceCollection"/>
    /// </summary>
    public class DependencyProxyRegister
    {
        private readonly IServiceCollection _services;

        /// <summary>
        /// <inheritdoc cref="DependencyProxyRegister"/>
        /// </summary>
        public DependencyProxyRegister(IServiceCollection services)
        {
            _services = services;
        }

        /// <summary>
        /// 注册服务描述
        /// </summary>
        public void Register(DependencyProxyDescriptor descriptor) => _services.Add(descriptor.Descriptor);

        /// <summary>
        /// 注册单例实例
        /// </summary>
        public void AddSingletonService<TService>(TService instance) where TService : class => _services.AddSingleton(instance);

        /// <summary>
        /// 注册作用域服务
        /// </summary>
        public void AddScoped<TImplementation>() where TImplementation : class => _services.AddScoped<TImplementation>();

        /// <summary>
        /// 注册作用域服务
        /// </summary>
        public void AddScoped<TService, TImplementation>() where TService : class where TImplementation : class, TService =>
            _services.AddScoped<TService, TImplementation>();
    }
}
