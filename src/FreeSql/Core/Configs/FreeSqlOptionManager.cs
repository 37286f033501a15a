/*
 * Keeps options in one process-wide dictionary keyed by Name. Set replaces any options already
 * stored under that name, and Get returns null for a name that was never set.
 */
using System.Collections.Concurrent;

namespace VellaRo.FreeSql.Core.Configs
{
    /// <summary>
    /// 按名称保存的选项
    /// </summary>
    public static class FreeSqlOptionManager
    {
        private static readonly ConcurrentDictionary<string, FreeSqlOptions> _options = new();

        /// <summary>
        /// 保存选项
        /// </summary>
        public static void Set(FreeSqlOptions options) => _options[options.Name] = options;

        /// <summary>
        /// 获取选项, 未保存时为 null
        /// </summary>
        public static FreeSqlOptions Get(string name) => _options.TryGetValue(name, out var options) ? options : null;
    }
}
