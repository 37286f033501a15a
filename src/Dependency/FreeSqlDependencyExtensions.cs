using System;
using VellaRo.Data.Common;
using VellaRo.Data.Common.UnitOfWork;
using VellaRo.Data.Core.Registrars;
using VellaRo.Data.Core.UnitOfWork;
using VellaRo.Dependency;
using VellaRo.FreeSql;
using VellaRo.FreeSql.Core;
using VellaRo.FreeSql.Core.Configs;
using VellaRo.FreeSql.Core.Helpers;
using VellaRo.FreeSql.Core.UnitOfWork;
using VellaRo.Text;
using FreeSql;
using Microsoft.Extensions.Configuration;

namespace VellaRo.Dependency
{
    /// <summary>
    /// FreeSql 的依赖注册扩展
    /// </summary>
    public static class FreeSqlDependencyExtensions
    {
        #region Connection

        /// <summary>
        /// 注册 FreeSql SqlServer 到 IOC
        /// </summary>
        /// <param name="config"> </param>
        /// <param name="name"> 配置名称 </param>
        /// <param name="connectionString"> 连接字符串 </param>
        /// <param name="freeSqlBuilderFunc"> 自定义设定 <see cref="IFreeSql" /> </param>
        /// <returns> </returns>
        public static IDbContextConfig UseFreeSqlWithSqlServer(
            this IDbContextConfig config,
            string name,
            string connectionString,
            Func<FreeSqlBuilder, FreeSqlBuilder> freeSqlBuilderFunc = null
        )
        {
            // The caller's name is used as given; unlike the configuration overloads, no default
            // name is filled in here.
            var opt = FreeSqlOptions.Create(name, connectionString, DataType.SqlServer);
            return CoreRegistrar.AsNormal(config, opt, freeSqlBuilderFunc);
        }

        /// <summary>
        /// 注册 FreeSql SqlServer 到 IOC
        /// </summary>
        /// <param name="config"> </param>
        /// <param name="name"> 配置名称 </param>
        /// <param name="configuration"> 配置 <see cref="IConfiguration" /> </param>
        /// <param name="freeSqlBuilderFunc"> 自定义设定 <see cref="IFreeSql" /> </param>
        /// <returns> </returns>
        public static IDbContextConfig UseFreeSqlWithSqlServer(
            this IDbContextConfig config,
            string name,
            IConfiguration configuration,
            Func<FreeSqlBuilder, FreeSqlBuilder> freeSqlBuilderFunc = null
        )
        {
            // Checked first, because every later step reads from the configuration.
            configuration.CheckNull(nameof(configuration));

            // A blank name falls back to the "default" section, so the settings come from
            // "Cosmos:Data:default" or the "default" connection string.
            if (string.IsNullOrWhiteSpace(name))
            {
                name = "default";
            }

            var optFromConfiguration = CoreRegistrar.LoadOptionFromConfiguration(configuration, name);

            // After loading, "default" is replaced by the connection string's hash code, so two
            // default registrations with different connection strings do not share one name.
            // String.GetHashCode is randomised per process in .NET Core, so this name differs from
            // run to run and must not be stored.
            if (name == "default")
            {
                name = optFromConfiguration.ConnectionString.GetHashCode().ToString();
            }

            return CoreRegistrar.AsNormal(config, optFromConfiguration.Mark(name, DataType.SqlServer), freeSqlBuilderFunc);
        }

        /// <summary>
        /// 注册 FreeSql SqlServer 到 IOC
        /// </summary>
        /// <param name="config"> </param>
        /// <param name="connectionString"> 连接字符串 </param>
        /// <param name="freeSqlBuilderFunc"> 自定义设定 <see cref="IFreeSql" /> </param>
        /// <returns> </returns>
        public static IDbContextConfig UseFreeSqlWithSqlServer(
            this IDbContextConfig config,
            string connectionString,
            Func<FreeSqlBuilder, FreeSqlBuilder> freeSqlBuilderFunc = null
        )
        {
            // The name is the connection string's hash code, so the same string gives the same
            // name within one process only.
            var opt = FreeSqlOptions.Create(connectionString.GetHashCode().ToString(), connectionString, DataType.SqlServer);
            return CoreRegistrar.AsNormal(config, opt, freeSqlBuilderFunc);
        }

        /// <summary>
        /// 注册 FreeSql SqlServer 到 IOC
        /// </summary>
        /// <param name="config"> </param>
        /// <param name="optionAct"> 配置操作 </param>
        /// <param name="freeSqlBuilderFunc"> 自定义设定 <see cref="IFreeSql" /> </param>
        /// <returns> </returns>
        public static IDbContextConfig UseFreeSqlWithSqlServer(
            this IDbContextConfig config,
            Action<FreeSqlOptions> optionAct,
            Func<FreeSqlBuilder, FreeSqlBuilder> freeSqlBuilderFunc = null
        )
        {
            var opt = FreeSqlOptions.Create(optionAct);
            return CoreRegistrar.AsNormal(config, opt, freeSqlBuilderFunc);
        }

        /// <summary>
        /// 注册 FreeSql SqlServer 到 IOC
        /// </summary>
        /// <param name="config"> </param>
        /// <param name="configuration"> 配置 <see cref="IConfiguration" /> </param>
        /// <param name="optionAct"> 配置操作 </param>
        /// <param name="freeSqlBuilderFunc"> 自定义设定 <see cref="IFreeSql" /> </param>
        /// <returns> </returns>
        public static IDbContextConfig UseFreeSqlWithSqlServer(
            this IDbContextConfig config,
            IConfiguration configuration,
            Action<FreeSqlOptions> optionAct,
            Func<FreeSqlBuilder, FreeSqlBuilder> freeSqlBuilderFunc = null
        )
        {
            configuration.CheckNull(nameof(configuration));

            var opt = FreeSqlOptions.Create(optionAct);

            // The name must be resolved before the configuration lookup, because it is also the
            // section name read from.
            if (string.IsNullOrWhiteSpace(opt.Name))
            {
                opt.Name = "default";
            }

            var optFromConfiguration = CoreRegistrar.LoadOptionFromConfiguration(configuration, opt.Name);

            // The code options and the configuration options are merged before the name is
            // rewritten, so the connection string used for the hash may come from configuration.
            opt.MergeOptionsFrom(optFromConfiguration);

            if (opt.Name == "default")
            {
                // Same per-process hash naming as the other default paths; this needs a connection
                // string after the merge.
                opt.Name = opt.ConnectionString.GetHashCode().ToString();
            }

            return CoreRegistrar.AsNormal(config, opt, freeSqlBuilderFunc);
        }

        #endregion

        #region OnContext

        /// <summary>
        /// 注册 FreeSql SqlServer 到 IOC (勾上依赖注入关系)
        /// </summary>
        /// <param name="config"> </param>
        /// <param name="name"> 配置名称 </param>
        /// <param name="connectionString"> 连接字符串 </param>
        /// <param name="freeSqlBuilderFunc"> 自定义设定 <see cref="IFreeSql" /> </param>
        /// <typeparam name="TContext"> 依赖于的 <see cref="FreeSqlContext" /> </typeparam>
        /// <returns> </returns>
        public static IDbContextConfig UseFreeSqlWithSqlServer<TContext>(
            this IDbContextConfig config,
            string name,
            string connectionString,
            Func<FreeSqlBuilder, FreeSqlBuilder> freeSqlBuilderFunc = null
        ) where TContext : class, IFreeSqlContext, IStoreContext
        {
            var opt = FreeSqlOptions.Create<TContext>(name, connectionString, DataType.SqlServer);
            return CoreRegistrar.AsStrictly<TContext>(config, opt, freeSqlBuilderFunc);
        }

        /// <summary>
        /// 注册 FreeSql SqlServer 到 IOC (勾上依赖注入关系)
        /// </summary>
        /// <param name="config"> </param>
        /// <param name="name"> 配置名称 </param>
        /// <param name="configuration"> 配置 <see cref="IConfiguration" /> </param>
        /// <param name="freeSqlBuilderFunc"> 自定义设定 <see cref="IFreeSql" /> </param>
        /// <typeparam name="TContext"> 依赖于的 <see cref="FreeSqlContext" /> </typeparam>
        /// <returns> </returns>
        public static IDbContextConfig UseFreeSqlWithSqlServer<TContext>(
            this IDbContextConfig config,
            string name,
            IConfiguration configuration,
            Func<FreeSqlBuilder, FreeSqlBuilder> freeSqlBuilderFunc = null
        ) where TContext : class, IFreeSqlContext, IStoreContext
        {
            configuration.CheckNull(nameof(configuration));

            if (string.IsNullOrWhiteSpace(name))
            {
                name = "default";
            }

            var optFromConfiguration = CoreRegistrar.LoadOptionFromConfiguration(configuration, name);

            if (name == "default")
            {
                // For a typed context, the default name becomes the context's full type name,
                // which stays the same across runs, unlike the hash names above.
                name = typeof(TContext).FullName;
            }

            return CoreRegistrar.AsStrictly<TContext>(config, optFromConfiguration.MarkFor<TContext>(name, DataType.SqlServer), freeSqlBuilderFunc);
        }

        /// <summary>
        /// 注册 FreeSql SqlServer 到 IOC (勾上依赖注入关系)
        /// </summary>
        /// <param name="config"> </param>
        /// <param name="connectionString"> 连接字符串 </param>
        /// <param name="freeSqlBuilderFunc"> 自定义设定 <see cref="IFreeSql" /> </param>
        /// <typeparam name="TContext"> 依赖于的 <see cref="FreeSqlContext" /> </typeparam>
        /// <returns> </returns>
        public static IDbContextConfig UseFreeSqlWithSqlServer<TContext>(
            this IDbContextConfig config,
            string connectionString,
            Func<FreeSqlBuilder, FreeSqlBuilder> freeSqlBuilderFunc = null
        ) where TContext : class, IFreeSqlContext, IStoreContext
        {
            // Named after the context type, so a second registration for the same TContext reuses
            // that name.
            var opt = FreeSqlOptions.Create<TContext>(typeof(TContext).FullName, connectionString, DataType.SqlServer);
            return CoreRegistrar.AsStrictly<TContext>(config, opt, freeSqlBuilderFunc);
        }

        /// <summary>
        /// 注册 FreeSql SqlServer 到 IOC (勾上依赖注入关系)
        /// </summary>
        /// <param name="config"> </param>
        /// <param name="optionAct"> 配置操作 </param>
        /// <param name="freeSqlBuilderFunc"> 自定义设定 <see cref="IFreeSql" /> </param>
        /// <typeparam name="TContext"> 依赖于的 <see cref="FreeSqlContext" /> </typeparam>
        /// <returns> </returns>
        public static IDbContextConfig UseFreeSqlWithSqlServer<TContext>(
            this IDbContextConfig config,
            Action<FreeSqlOptions<TContext>> optionAct,
            Func<FreeSqlBuilder, FreeSqlBuilder> freeSqlBuilderFunc = null
        ) where TContext : class, IFreeSqlContext, IStoreContext
        {
            var opt = FreeSqlOptions.Create(optionAct);
            return CoreRegistrar.AsStrictly<TContext>(config, opt, freeSqlBuilderFunc);
        }

        /// <summary>
        /// 注册 FreeSql SqlServer 到 IOC (勾上依赖注入关系)
        /// </summary>
        /// <param name="config"> </param>
        /// <param name="configuration"> 配置 <see cref="IConfiguration" /> </param>
        /// <param name="optionAct"> 配置操作 </param>
        /// <param name="freeSqlBuilderFunc"> 自定义设定 <see cref="IFreeSql" /> </param>
        /// <typeparam name="TContext"> 依赖于的 <see cref="FreeSqlContext" /> </typeparam>
        /// <returns> </returns>
        public static IDbContextConfig UseFreeSqlWithSqlServer<TContext>(
            this IDbContextConfig config,
            IConfiguration configuration,
            Action<FreeSqlOptions<TContext>> optionAct,
            Func<FreeSqlBuilder, FreeSqlBuilder> freeSqlBuilderFunc = null
        ) where TContext : class, IFreeSqlContext, IStoreContext
        {
            configuration.CheckNull(nameof(configuration));

            var opt = FreeSqlOptions.Create(optionAct);

            if (string.IsNullOrWhiteSpace(opt.Name))
            {
                opt.Name = "default";
            }

            var optFromConfiguration = CoreRegistrar.LoadOptionFromConfiguration(configuration, opt.Name);

            opt.MergeOptionsFrom(optFromConfiguration);

            // The lookup runs under "default" first and is renamed afterwards, so the section read
            // is still "Cosmos:Data:default".
            if (opt.Name == "default")
            {
                opt.Name = typeof(TContext).FullName;
            }

            return CoreRegistrar.AsStrictly<TContext>(config, opt, freeSqlBuilderFunc);
        }

        #endregion

        #region Tools

        /// <summary>
        /// 核心注册器
        /// </summary>
        private static class CoreRegistrar
        {
            /// <summary>
            /// 注册常规单例
            /// </summary>
            /// <param name="config"> 配置 <see cref="IDbContextConfig" /> </param>
            /// <param name="options"> <see cref="FreeSqlOptions" /> 参数 </param>
            /// <param name="freeSqlBuilderFunc"> 自定义设定 <see cref="IFreeSql" /> </param>
            /// <returns> </returns>
            public static IDbContextConfig AsNormal(IDbContextConfig config,
                FreeSqlOptions options,
                Func<FreeSqlBuilder, FreeSqlBuilder> freeSqlBuilderFunc = null)
            {
                var manager = GetFreeSqlManagerOnce(config);

                // Forced to SqlServer whatever the options held, so the manager lookup below
                // always uses the SQL Server key.
                options.DataType = DataType.SqlServer;

                // Clients are shared per connection string and data type: a second registration
                // for the same connection reuses the first client, and its freeSqlBuilderFunc is
                // then never applied.
                var client = manager.ContainsConnection(options.ConnectionString, options.DataType)
                    ? manager.Get(options.ConnectionString, options.DataType)
                    : manager.RegisterAndReturn(options.ConnectionString, options.DataType, freeSqlBuilderFunc);

                //register freesql
                config.Configure(bag =>
                {
                    // Each call adds another singleton of the same service type, so with several
                    // registrations the container's usual single resolution returns the last one
                    // added.
                    bag.AddSingletonService(client);
                    bag.AddSingletonService(options);
                });

                RegisterUow(config);
                // The override flag is true, so each registration replaces the strategy and the
                // last registered client wins.
                RegisterUowRefStrategy(client);

                // Runs last, after the container setup, so the stored options match what was just
                // registered.
                FreeSqlOptionManager.Set(options);

                return config;
            }

            /// <summary>
            /// 注册强制依赖的上下文
            /// </summary>
            /// <param name="config"> 配置 <see cref="IDbContextConfig" /> </param>
            /// <param name="options"> <see cref="FreeSqlOptions" /> 参数 </param>
            /// <param name="freeSqlBuilderFunc"> 自定义设定 <see cref="IFreeSql" /> </param>
            /// <typeparam name="TContext"> 依赖于的 <see cref="FreeSqlContext" /> </typeparam>
            /// <returns> </returns>
            public static IDbContextConfig AsStrictly<TContext>(IDbContextConfig config,
                FreeSqlOptions<TContext> options,
                Func<FreeSqlBuilder, FreeSqlBuilder> freeSqlBuilderFunc = null)
                where TContext : class, IFreeSqlContext, IStoreContext
            {
                var manager = GetFreeSqlManagerOnce(config);

                options.DataType = DataType.SqlServer;

                // Same reuse rule as AsNormal, but the client is looked up or created through the
                // TContext-typed overloads.
                var client = manager.ContainsConnection(options.ConnectionString, options.DataType)
                    ? manager.Get<TContext>(options.ConnectionString, options.DataType)
                    : manager.RegisterAndReturn<TContext>(options.ConnectionString, options.DataType, freeSqlBuilderFunc);

                //case strictly for context
                config.Configure(bag =>
                {
                    bag.AddSingletonService(client);
                    bag.AddSingletonService(options);
                    // Scoped, so each request scope gets its own context over the shared singleton
                    // client.
                    bag.AddScoped<TContext>();
                });

                RegisterUow(config);
                RegisterUowRefStrategy(client);

                FreeSqlOptionManager.Set(options);

                return config;
            }

            /// <summary>
            /// 依赖注入 UnitOfWork 需要的配置
            /// </summary>
            /// <param name="config"></param>
            private static void RegisterUow(IDbContextConfig config)
            {
                // Added again on every registration; these lines do not guard against duplicates.
                config.Configure(bag =>
                {
                    bag.AddScoped<IUnitOfWorkEntry, FreeSqlUnitOfWorkEntry>();
                    bag.AddScoped<ITransactionWrapper, FreeSqlTransactionWrapper>();
                });
            }

            /// <summary>
            /// 替换的 UnitOfWork 管理 Uow 时的引用策略
            /// </summary>
            /// <param name="fsql"></param>
            private static void RegisterUowRefStrategy(IFreeSql fsql)
            {
                UowRefStrategyFunctions.OverrideStrategy("FreeSqlUowRefStrategy", () => new FreeSqlUowRefStrategy(fsql), true);
            }

            /// <summary>
            /// 获取注入管理器实例
            /// </summary>
            public static FreeSqlManager GetFreeSqlManagerOnce(IDbContextConfig config)
            {
                // The manager is created once per process, so later calls reuse the first manager
                // even when given a different config.
                if (CoreFreeSqlResolver.HasInit)
                {
                    return CoreFreeSqlResolver.Manager;
                }

                var manager = new FreeSqlManager();
                IFreeSqlGetter getter = new FreeSqlGetter(manager);
                CoreFreeSqlResolver.Init(manager, getter);

                // The same manager and getter instances are registered both as proxy descriptors
                // and as container singletons, so both paths resolve to one shared manager.
                var managerDescriptor = DependencyProxyDescriptor.CreateForService<FreeSqlManager>(manager, DependencyLifetimeType.Singleton);
                var getterDescriptor = DependencyProxyDescriptor.CreateForService<IFreeSqlGetter>(getter, DependencyLifetimeType.Singleton);

                config.Configure(bag =>
                {
                    bag.Register(managerDescriptor);
                    bag.Register(getterDescriptor);

                    bag.AddSingletonService(manager);
                    bag.AddSingletonService(getter);
                });

                return manager;
            }

            /// <summary>
            /// 从指定的配置文件中加载信息
            /// </summary>
            /// <param name="configuration"></param>
            /// <param name="sectionName"></param>
            /// <returns></returns>
            public static FreeSqlConf LoadOptionFromConfiguration(IConfiguration configuration, string sectionName)
            {
                // A missing section yields an empty FreeSqlConf instead of null, so callers can
                // always read its properties.
                var conf = configuration.GetSection($"Cosmos:Data:{sectionName}").Get<FreeSqlConf>() ?? new FreeSqlConf();

                if (conf.ConnectionString.IsNullOrWhiteSpace())
                {
                    // Falls back to ConnectionStrings:{sectionName} only when the section gives no
                    // connection string; if both are missing, the result is still null.
                    conf.ConnectionString = configuration.GetConnectionString(sectionName);
                }

                return conf;
            }
        }

        #endregion
    }
}
