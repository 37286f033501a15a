// The library's example: registers a typed context and a plain client from a settings file, as a host
// would, and prints what they were given. No database is contacted.
using System;
using System.IO;
using VellaRo.Data;
using VellaRo.Data.Core.Registrars;
using VellaRo.Dependency;
using VellaRo.FreeSql;
using VellaRo.FreeSql.EntityMapping;
using VellaRo.Models;
using VellaRo.Models.Descriptors.EntityDescriptors;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

// The settings file is the first argument, made absolute, or else appsettings.json in the
// program's base directory; AddJsonFile as called here throws if that file does not exist.
var path = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(AppContext.BaseDirectory, "appsettings.json");
var configuration = new ConfigurationBuilder().AddJsonFile(path).Build();

var services = new ServiceCollection();
// Both registrations go into the same service collection. The generic call ties its client to
// ShopContext, and the other registers a plain client. Each takes its first argument from the
// Example:Context or Example:Client setting, along with the whole configuration.
new DbContextConfig(new DependencyProxyRegister(services))
    .UseFreeSqlWithSqlServer<ShopContext>(configuration["Example:Context"], configuration)
    .UseFreeSqlWithSqlServer(configuration["Example:Client"], configuration);
using var provider = services.BuildServiceProvider();
using var scope = provider.CreateScope();
// Creating the context inside a scope runs its constructor, and MappingTests show that the maps
// are applied to the context's client at that point, so the table lookups below depend on this
// line.
scope.ServiceProvider.GetRequiredService<ShopContext>();

var contextClient = provider.GetRequiredService<IFreeSql<ShopContext>>();
var plainClient = provider.GetRequiredService<IFreeSql>();
Console.WriteLine($"context client: {contextClient.Ado.ConnectionString} ({contextClient.Ado.DataType})");
Console.WriteLine($"plain client: {plainClient.Ado.ConnectionString} ({plainClient.Ado.DataType})");
foreach (var entity in new[] { typeof(Order), typeof(Customer) })
{
    var table = contextClient.CodeFirst.GetTableByEntity(entity);
    // Each table comes from the context client's model: a mapped entity shows the name its map
    // gave it, and VersionColumn stays null unless a map set one, which prints none.
    Console.WriteLine($"{entity.Name}: table {table.DbName}, version column {table.VersionColumn?.CsName ?? "none"}");
}

// GetOdbcClient takes the plain client's connection string; FreeSqlServerTests expect an
// OdbcSqlServer client that is a different object from the SqlServer client for that string.
var odbcClient = FreeSqlServer.GetOdbcClient(plainClient.Ado.ConnectionString);
// GetClient with a connection string that is already registered hands back the registered client
// instead of building one, so this prints True.
Console.WriteLine($"GetClient returns the plain client: {FreeSqlServer.GetClient(plainClient.Ado.ConnectionString) == plainClient}");
Console.WriteLine($"GetOdbcClient: {odbcClient.Ado.DataType}, a separate client: {odbcClient != plainClient}");

/// <summary>
/// Order implements IVersionable and is mapped by an AggregateRootMap, the pairing for which
/// MappingTests expect Version to become the version column.
/// </summary>
public class Order : IEntity, IVersionable
{
    public byte[] Version { get; set; }
}

public class Customer : IEntity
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

public class ShopContext : SqlServerContext<ShopContext>
{
    public ShopContext(IFreeSql<ShopContext> freeSql) : base(freeSql)
    {
    }
}
