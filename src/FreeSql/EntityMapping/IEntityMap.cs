using FreeSql;

namespace VellaRo.FreeSql.EntityMapping
{
    /// <summary>
    /// 实体映射
    /// </summary>
    public interface IEntityMap
    {
        /// <summary>
        /// 把映射写入 codeFirst
        /// </summary>
        void Map(IFreeSql freeSql, ICodeFirst codeFirst);
    }
}
