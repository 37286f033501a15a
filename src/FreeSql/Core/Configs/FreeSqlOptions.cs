/*
 * Carries one client's name, connection string and data type, made either from values or by a
 * caller's action filling a new instance. The generic Create overloads produce
 * FreeSqlOptions<TContext>, which adds only the type argument naming the context.
 */
using System;
using VellaRo.Text;
using FreeSql;

namespace VellaRo.FreeSql.Core.Configs
{
    /// <summary>
    /// FreeSql 选项
    /// </summary>
    public class FreeSqlOptions
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 连接字符串
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// 数据库类型
        /// </summary>
        public DataType DataType { get; set; }

        /// <summary>
        /// 创建选项
        /// </summary>
        public static FreeSqlOptions Create(string name, string connectionString, DataType dataType) =>
            new() { Name = name, ConnectionString = connectionString, DataType = dataType };

        /// <summary>
        /// 创建上下文的选项
        /// </summary>
        public static FreeSqlOptions<TContext> Create<TContext>(string name, string connectionString, DataType dataType) =>
            new() { Name = name, ConnectionString = connectionString, DataType = dataType };

        /// <summary>
        /// 由配置操作创建选项
        /// </summary>
        public static FreeSqlOptions Create(Action<FreeSqlOptions> optionAct)
        {
            var options = new FreeSqlOptions();
            optionAct(options);
            return options;
        }

        /// <summary>
        /// 由配置操作创建上下文的选项
        /// </summary>
        public static FreeSqlOptions<TContext> Create<TContext>(Action<FreeSqlOptions<TContext>> optionAct)
        {
            var options = new FreeSqlOptions<TContext>();
            // The action runs on the new instance before it is returned; a null action throws
            // NullReferenceException here.
            optionAct(options);
            return options;
        }

        /// <summary>
        /// 用配置补上代码未设定的值
        /// </summary>
        public void MergeOptionsFrom(FreeSqlConf conf)
        {
            // Only the connection string is merged, and only when code left it null, empty or
            // whitespace. For example, "  " is replaced by conf's value, while any non-blank
            // string set in code wins. Name and DataType never come from conf.
            if (ConnectionString.IsNullOrWhiteSpace())
            {
                ConnectionString = conf.ConnectionString;
            }
        }
    }
}
