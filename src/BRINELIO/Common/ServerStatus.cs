using System.ComponentModel;

namespace BRINELIO.Common
{
    /// <summary>
    /// 服务器处理状态
    /// </summary>
    public enum ServerStatus
    {
        /// <summary>
        /// 失败
        /// </summary>
        [Description("失败")]
        Fail = 0,

        /// <summary>
        /// 成功
        /// </summary>
        [Description("成功")]
        Succeed = 1,

        /// <summary>
        /// 确认
        /// </summary>
        [Description("确认")]
        Confirm = 2
    }
}
