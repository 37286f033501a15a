/*
 * Tests that registering FreeSql for SQL Server on a DbContextConfig fills both the container and
 * process-wide registries: CoreFreeSqlResolver, FreeSqlOptionManager and UowRefStrategyFunctions.
 * These static registries outlive each provider, so the tests depend on what earlier registrations
 * stored. Every test draws its connection strings from NewConnection and builds a disposable
 * provider through Register. Each test then checks that the container and the static lookups
 * return the same instances.
 */
using System;
using System.Linq;
using VellaRo.Data.Common.UnitOfWork;
using VellaRo.Data.Core.Registrars;
using VellaRo.Data.Core.UnitOfWork;
using VellaRo.Dependency;
using VellaRo.FreeSql.Core;
using VellaRo.FreeSql.Core.Configs;
using VellaRo.FreeSql.Core.Helpers;
using VellaRo.FreeSql.Core.UnitOfWork;
using FreeSql;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using static VellaRo.FreeSql.SqlServer.Tests.Setup;

namespace VellaRo.FreeSql.SqlServer.Tests
{
    public class RegistrationTests
    {
        [Fact]
        public void UseFreeSqlWithSqlServer_RegistersClientOptionsUnitOfWorkAndStrategy()
        {
            CoreFreeSqlResolver.Init(null, null); // as at process start: this registration makes the manager and getter
            var connection = NewConnection();
            using var provider = Register(c => c.UseFreeSqlWithSqlServer("orders", connection));
            // The manager in the container must be the very instance the static resolver exposes,
            // not a second copy.
            Assert.Same(CoreFreeSqlResolver.Manager, provider.GetRequiredService<FreeSqlManager>());
            // Distinct allows the getter to be registered more than once, as long as every
            // registration resolves to one instance.
            Assert.Single(provider.GetServices<IFreeSqlGetter>().Distinct());

            var client = provider.GetRequiredService<IFreeSql>();
            Assert.Equal((connection, DataType.SqlServer), (client.Ado.ConnectionString, client.Ado.DataType));
            // The options object in the container is the one the static option manager keeps under
            // the name "orders".
            Assert.Same(provider.GetRequiredService<FreeSqlOptions>(), FreeSqlOptionManager.Get("orders"));
            // The resolver finds the client by connection string and data type, so it must hand
            // back the container's client.
            Assert.Same(client, CoreFreeSqlResolver.Resolve(connection, DataType.SqlServer));
            // The strategy is found by its string name and must wrap the same client.
            Assert.Same(client, Assert.IsType<FreeSqlUowRefStrategy>(UowRefStrategyFunctions.GetStrategy("FreeSqlUowRefStrategy")).FreeSql);
            using var scope = provider.CreateScope();
            // The unit-of-work entry and transaction wrapper are resolved from a scope rather than
            // the root provider.
            Assert.IsType<FreeSqlUnitOfWorkEntry>(scope.ServiceProvider.GetRequiredService<IUnitOfWorkEntry>());
            Assert.IsType<FreeSqlTransactionWrapper>(scope.ServiceProvider.GetRequiredService<ITransactionWrapper>());

            var hashed = NewConnection();
            using var byHash = Register(c => c.UseFreeSqlWithSqlServer(hashed));
            // With no name given, the name is the connection string's hash code as a decimal
            // string, so a hash of -42 gives "-42".
            Assert.Equal(hashed.GetHashCode().ToString(), byHash.GetRequiredService<FreeSqlOptions>().Name);

            var acted = NewConnection();
            using var byAction = Register(c => c.UseFreeSqlWithSqlServer(o => { o.Name = "acted"; o.ConnectionString = acted; }));
            Assert.Equal(acted, byAction.GetRequiredService<IFreeSql>().Ado.ConnectionString);
            // The option action's Name, not a hash, is the key in the static option manager.
            Assert.Equal(acted, FreeSqlOptionManager.Get("acted").ConnectionString);
        }

        [Fact]
        public void SecondRegistrationForAConnection_ReusesTheClientAndNeverRunsItsBuilderFunc()
        {
            var connection = NewConnection();
            using var first = Register(c => c.UseFreeSqlWithSqlServer("first", connection));
            // This builder func throws if it runs. The test passes only because the client already
            // built for this connection is reused, even under a different name.
            using var second = Register(c => c.UseFreeSqlWithSqlServer("second", connection, _ => throw new InvalidOperationException()));

            Assert.Same(first.GetRequiredService<IFreeSql>(), second.GetRequiredService<IFreeSql>());
        }

        [Fact]
        public void ConfigurationOverloads_ReadConnectionStrings_AndNameABlankNameByTheHash()
        {
            var reports = NewConnection();
            var fallback = NewConnection();
            var settings = Settings(("ConnectionStrings:reports", reports), ("ConnectionStrings:default", fallback));

            using var named = Register(c => c.UseFreeSqlWithSqlServer("reports", settings));
            Assert.Equal(reports, named.GetRequiredService<IFreeSql>().Ado.ConnectionString);
            Assert.Equal("reports", named.GetRequiredService<FreeSqlOptions>().Name);

            // A whitespace-only name counts as blank. It falls back to the "default" connection
            // string and is named by that string's hash.
            using var blank = Register(c => c.UseFreeSqlWithSqlServer(" ", settings));
            var options = blank.GetRequiredService<FreeSqlOptions>();
            Assert.Equal((fallback, fallback.GetHashCode().ToString()), (options.ConnectionString, options.Name));
        }

        [Fact]
        public void ConfigurationWithOptionAct_FillsOnlyWhatTheCodeLeftBlank()
        {
            var fromCode = NewConnection();
            var fromSettings = NewConnection();
            var settings = Settings(("ConnectionStrings:billing", fromSettings));

            // The connection string set in code is kept over the one in settings.
            using var kept = Register(c => c.UseFreeSqlWithSqlServer(settings, o => { o.Name = "billing"; o.ConnectionString = fromCode; }));
            // With only the name set, the connection string is filled from
            // ConnectionStrings:billing, matched by that name.
            using var filled = Register(c => c.UseFreeSqlWithSqlServer(settings, o => o.Name = "billing"));

            Assert.Equal(fromCode, kept.GetRequiredService<IFreeSql>().Ado.ConnectionString);
            Assert.Equal(fromSettings, filled.GetRequiredService<IFreeSql>().Ado.ConnectionString);
        }

        [Fact]
        public void NullConfiguration_ThrowsArgumentNullException()
        {
            // The config is built directly, not through Register, so the null check fires at the
            // call itself.
            var config = new DbContextConfig(new DependencyProxyRegister(new ServiceCollection()));

            // The cast makes the compiler pick the IConfiguration overload for a bare null.
            Assert.Throws<ArgumentNullException>(() => config.UseFreeSqlWithSqlServer("reports", (IConfiguration)null));
            Assert.Throws<ArgumentNullException>(() => config.UseFreeSqlWithSqlServer<ShopContext>((IConfiguration)null, _ => { }));
        }

        [Fact]
        public void TypedRegistration_RegistersTypedClientOptionsAndScopedContext_UnderTheContextName()
        {
            var connection = NewConnection();
            // A null name on the typed overload takes the context type's full name and reads the
            // "default" connection string.
            using var provider = Register(c => c.UseFreeSqlWithSqlServer<ShopContext>(null, Settings(("ConnectionStrings:default", connection))));

            var options = provider.GetRequiredService<FreeSqlOptions<ShopContext>>();
            Assert.Equal((typeof(ShopContext).FullName, connection), (options.Name, options.ConnectionString));
            // The typed client is the same instance the resolver holds for this connection.
            Assert.Same(CoreFreeSqlResolver.Resolve(connection, DataType.SqlServer), provider.GetRequiredService<IFreeSql<ShopContext>>());
            using var one = provider.CreateScope();
            using var two = provider.CreateScope();
            // The context is scoped: one instance within a scope and a different one in another
            // scope.
            var context = one.ServiceProvider.GetRequiredService<ShopContext>();
            Assert.Same(context, one.ServiceProvider.GetRequiredService<ShopContext>());
            Assert.NotSame(context, two.ServiceProvider.GetRequiredService<ShopContext>());
        }
    }
}
