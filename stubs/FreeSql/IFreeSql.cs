// Stand-in for FreeSql's client interfaces (FreeSql is not served here): only the members this library calls.
using FreeSql;

/// <summary>
/// A client: the connection it is for and its code-first model.
/// </summary>
public interface IFreeSql
{
    IAdo Ado { get; }

    ICodeFirst CodeFirst { get; }
}

/// <summary>
/// A client marked for one type, such as a context.
/// </summary>
public interface IFreeSql<TMark> : IFreeSql
{
}
