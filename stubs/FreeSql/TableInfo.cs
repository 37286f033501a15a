// Stand-in for FreeSql's table model (FreeSql is not served here): only the members this library's callers read.
namespace FreeSql.Internal.Model
{
    public class TableInfo
    {
        public string DbName { get; set; }

        public ColumnInfo VersionColumn { get; set; }
    }

    public class ColumnInfo
    {
        public string CsName { get; set; }
    }
}
