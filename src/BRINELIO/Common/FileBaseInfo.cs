#region using

using System.ComponentModel;

#endregion

namespace BRINELIO.Common
{
    /// <summary>
    /// 文件基本信息
    /// </summary>
    public class FileBaseInfo
    {
        /// <summary>
        /// 返回的文件流
        /// </summary>
        [DisplayName("内容")]
        public byte[] Content { get; set; }

        /// <summary>
        /// 输出文件类型
        /// </summary>
        [DisplayName("输出文件类型")]
        public string ContentType { get; set; }

        /// <summary>
        /// 输出文件名称
        /// </summary>
        [DisplayName("文件名称")]
        public string FileName { get; set; }
    }
}
