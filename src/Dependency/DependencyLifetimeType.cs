namespace VellaRo.Dependency
{
    /// <summary>
    /// 依赖生命周期 (与 ServiceLifetime 顺序相同)
    /// </summary>
    public enum DependencyLifetimeType
    {
        Singleton,
        Scoped,
        Transient
    }
}
