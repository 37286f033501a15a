/*
 * Checks FreeSqlServer's lookup of clients by connection string. GetClient must return a client
 * already registered through UseFreeSqlWithSqlServer, or else build one a single time and keep it.
 * GetOdbcClient must keep an OdbcSqlServer client apart from the SqlServer client of the same
 * connection string.
 */
using System;
using VellaRo.Data;
using VellaRo.Dependency;
using FreeSql;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using static VellaRo.FreeSql.SqlServer.Tests.Setup;

namespace VellaRo.FreeSql.SqlServer.Tests
{
    public class FreeSqlServerTests
    {
        [Fact]
        public void GetClient_ReturnsTheKeptClient_AndRunsTheBuilderFuncOnlyTheFirstTime()
        {
            var registeredConnection = NewConnection();
            using var provider = Register(c => c.UseFreeSqlWithSqlServer("shop", registeredConnection));
            // The builder func throws, so the test fails if GetClient builds a new client for a
            // connection that is already registered.
            Assert.Same(provider.GetRequiredService<IFreeSql>(), FreeSqlServer.GetClient(registeredConnection, _ => throw new InvalidOperationException()));

            var connection = NewConnection();
            var calls = 0;
            Func<FreeSqlBuilder, FreeSqlBuilder> count = b => { calls++; return b; };
            var client = FreeSqlServer.GetClient(connection, count);

            Assert.Equal((connection, DataType.SqlServer), (client.Ado.ConnectionString, client.Ado.DataType));
            Assert.Same(client, FreeSqlServer.GetClient(connection, count));
            // calls stays at 1 because the second GetClient finds the kept client and never runs
            // the func.
            Assert.Equal(1, calls);
        }

        [Fact]
        public void GetOdbcClient_KeepsAnOdbcClientApartFromTheSqlServerOne()
        {
            var connection = NewConnection();
            using var provider = Register(c => c.UseFreeSqlWithSqlServer(connection));

            var odbc = FreeSqlServer.GetOdbcClient(connection);

            Assert.Equal((connection, DataType.OdbcSqlServer), (odbc.Ado.ConnectionString, odbc.Ado.DataType));
            // The two clients share a connection string and differ only in DataType, yet they must
            // be distinct objects.
            Assert.NotSame(FreeSqlServer.GetClient(connection), odbc);
            Assert.Same(odbc, FreeSqlServer.GetOdbcClient(connection));
        }
    }
}
