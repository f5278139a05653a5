using System.Collections.Generic;

namespace BRINELIO.Common
{
    /// <summary>
    /// 一个字段未通过验证的错误消息
    /// </summary>
    public class ValidErrors
    {
        /// <summary>
        /// 字段
        /// </summary>
        public string Field { get; set; }

        /// <summary>
        /// 错误消息列表
        /// </summary>
        public List<string> ErrorMessages { get; set; }
    }
}
