/*
 * Keeps one process-wide table of named factories for IUowRefStrategy. OverrideStrategy fills the
 * table, and GetStrategy calls the stored factory on each request, so callers get whatever that
 * factory returns rather than a kept strategy.
 */
using System;
using System.Collections.Concurrent;

namespace VellaRo.Data.Core.UnitOfWork
{
    /// <summary>
    /// 工作单元引用策略的登记
    /// </summary>
    public static class UowRefStrategyFunctions
    {
        private static readonly ConcurrentDictionary<string, Func<IUowRefStrategy>> _factories = new();

        /// <summary>
        /// 登记策略工厂; overrideExisting 为 false 时保留已登记的工厂
        /// </summary>
        public static void OverrideStrategy(string name, Func<IUowRefStrategy> factory, bool overrideExisting)
        {
            if (overrideExisting)
            {
                _factories[name] = factory;
            }
            else
            {
                // With overrideExisting false, the first factory stored under a name stays and
                // later ones are dropped without notice.
                _factories.TryAdd(name, factory);
            }
        }

        /// <summary>
        /// 由登记的工厂创建策略, 未登记时为 null
        /// </summary>
        public static IUowRefStrategy GetStrategy(string name) => _factories.TryGetValue(name, out var factory) ? factory() : null;
    }
}
