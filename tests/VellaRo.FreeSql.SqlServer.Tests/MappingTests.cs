/*
 * Checks how entity maps reach a client's code-first model, both through a resolved context and by
 * calling maps directly. Resolving ShopContext in a scope must apply the test assembly's SQL
 * Server maps to the context's client and leave out DraftMap, which is a plain MapBase.
 */
using VellaRo.Dependency;
using FreeSql;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using static VellaRo.FreeSql.SqlServer.Tests.Setup;

namespace VellaRo.FreeSql.SqlServer.Tests
{
    public class MappingTests
    {
        [Fact]
        public void ResolvedContext_AppliesTheSqlServerMapsOfItsAssemblyAndNoOthers()
        {
            using var provider = Register(c => c.UseFreeSqlWithSqlServer<ShopContext>("shop", NewConnection()));
            using var scope = provider.CreateScope();
            scope.ServiceProvider.GetRequiredService<ShopContext>();

            var codeFirst = provider.GetRequiredService<IFreeSql<ShopContext>>().CodeFirst;
            Assert.Equal("orders", codeFirst.GetTableByEntity(typeof(Order)).DbName);
            Assert.Equal("customers", codeFirst.GetTableByEntity(typeof(Customer)).DbName);
            // An unmapped entity keeps the default table name, its type name, which shows that
            // DraftMap never ran.
            Assert.Equal(nameof(Draft), codeFirst.GetTableByEntity(typeof(Draft)).DbName);
        }

        [Fact]
        public void Maps_SetTheTable_AndAnAggregateRootMapAlsoTheVersionColumn()
        {
            var client = new FreeSqlBuilder().UseConnectionString(DataType.SqlServer, NewConnection()).Build();

            // Calling Map directly needs no context or container. OrderMap, an AggregateRootMap,
            // must also set Version as the version column, while CustomerMap leaves it null.
            new OrderMap().Map(client, client.CodeFirst);
            new CustomerMap().Map(client, client.CodeFirst);

            var order = client.CodeFirst.GetTableByEntity(typeof(Order));
            var customer = client.CodeFirst.GetTableByEntity(typeof(Customer));
            Assert.Equal(("orders", nameof(Order.Version)), (order.DbName, order.VersionColumn.CsName));
            Assert.Equal("customers", customer.DbName);
            Assert.Null(customer.VersionColumn);
        }
    }
}
