// Stand-in for FreeSql's builder, data types and code-first (FreeSql is not served here): only the members
// this library calls. The clients it builds keep their settings and model in memory and open no connection.
using System;
using System.Collections.Concurrent;
using FreeSql.DataAnnotations;
using FreeSql.Internal.Model;

namespace FreeSql
{
    public enum DataType
    {
        SqlServer,
        OdbcSqlServer
    }

    public interface IAdo
    {
        string ConnectionString { get; }

        DataType DataType { get; }
    }

    public interface ICodeFirst
    {
        ICodeFirst ConfigEntity<T>(Action<TableFluent<T>> entity);

        TableInfo GetTableByEntity(Type type);
    }

    public class FreeSqlBuilder
    {
        private DataType _dataType;
        private string _connectionString;

        public FreeSqlBuilder UseConnectionString(DataType dataType, string connectionString)
        {
            _dataType = dataType;
            _connectionString = connectionString;
            return this;
        }

        public IFreeSql Build() => Build<IFreeSql>();

        /// <summary>
        /// This builder only records the connection string and data type in the client; FreeSql's
        /// own Build creates a provider for the data type, which needs that provider's package.
        /// </summary>
        public IFreeSql<TMark> Build<TMark>() => new Client<TMark>(_connectionString, _dataType);

        private class Client<TMark> : IFreeSql<TMark>, IAdo
        {
            public Client(string connectionString, DataType dataType)
            {
                ConnectionString = connectionString;
                DataType = dataType;
            }

            public IAdo Ado => this;

            public ICodeFirst CodeFirst { get; } = new CodeFirst();

            public string ConnectionString { get; }

            public DataType DataType { get; }
        }

        private class CodeFirst : ICodeFirst
        {
            private readonly ConcurrentDictionary<Type, TableInfo> _tables = new();

            public ICodeFirst ConfigEntity<T>(Action<TableFluent<T>> entity)
            {
                entity(new TableFluent<T>(GetTableByEntity(typeof(T))));
                return this;
            }

            public TableInfo GetTableByEntity(Type type) => _tables.GetOrAdd(type, t => new TableInfo { DbName = t.Name });
        }
    }
}
