using System;
using System.Collections.Generic;
using System.Linq;
using VellaRo.Data.Core.Registrars;
using VellaRo.Dependency;
using VellaRo.FreeSql;
using VellaRo.FreeSql.EntityMapping;
using VellaRo.Models;
using VellaRo.Models.Descriptors.EntityDescriptors;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

// The manager, the kept options and the strategy live for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VellaRo.FreeSql.SqlServer.Tests
{
    public class Order : IEntity, IVersionable
    {
        public byte[] Version { get; set; }
    }

    public class Customer : IEntity
    {
    }

    public class Draft : IEntity
    {
    }

    public class OrderMap : AggregateRootMap<Order>
    {
        protected override void MapTable(EntityTypeBuilder<Order> builder) => builder.ToTable("orders");
    }

    public class CustomerMap : EntityMap<Customer>
    {
        protected override void MapTable(EntityTypeBuilder<Customer> builder) => builder.ToTable("customers");
    }

    // A map that is not for SQL Server: SqlServerContext must leave it out.
    public class DraftMap : MapBase<Draft>
    {
        protected override void MapTable(EntityTypeBuilder<Draft> builder) => builder.ToTable("drafts");
    }

    public class ShopContext : SqlServerContext<ShopContext>
    {
        public ShopContext(IFreeSql<ShopContext> freeSql) : base(freeSql)
        {
        }
    }

    internal static class Setup
    {
        // Clients are kept per connection string for the whole process, so each test takes new ones.
        public static string NewConnection() => $"Server=localhost;Database={Guid.NewGuid():N}";

        public static ServiceProvider Register(Action<IDbContextConfig> register)
        {
            var services = new ServiceCollection();
            register(new DbContextConfig(new DependencyProxyRegister(services)));
            return services.BuildServiceProvider();
        }

        public static IConfiguration Settings(params (string Key, string Value)[] pairs) =>
            new ConfigurationBuilder().AddInMemoryCollection(pairs.Select(p => KeyValuePair.Create(p.Key, p.Value))).Build();
    }
}
