// Stand-in for FreeSql's fluent entity configuration (FreeSql is not served here): only the members this library calls.
using System;
using System.Linq.Expressions;
using FreeSql.Internal.Model;

namespace FreeSql.DataAnnotations
{
    public class TableFluent<T>
    {
        private readonly TableInfo _table;

        internal TableFluent(TableInfo table)
        {
            _table = table;
        }

        public TableFluent<T> Name(string value)
        {
            _table.DbName = value;
            return this;
        }

        public ColumnFluent Property<TProto>(Expression<Func<T, TProto>> column) =>
            new ColumnFluent(_table, ((MemberExpression)column.Body).Member.Name);
    }

    public class ColumnFluent
    {
        private readonly TableInfo _table;
        private readonly string _name;

        internal ColumnFluent(TableInfo table, string name)
        {
            _table = table;
            _name = name;
        }

        public ColumnFluent IsVersion(bool value)
        {
            if (value)
            {
                _table.VersionColumn = new ColumnInfo { CsName = _name };
            }
            else if (_table.VersionColumn?.CsName == _name)
            {
                _table.VersionColumn = null;
            }

            return this;
        }
    }
}
