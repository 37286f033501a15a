namespace VellaRo.Models.Descriptors.EntityDescriptors
{
    /// <summary>
    /// 带版本号的实体
    /// </summary>
    public interface IVersionable
    {
        /// <summary>
        /// 版本号
        /// </summary>
        byte[] Version { get; set; }
    }
}
