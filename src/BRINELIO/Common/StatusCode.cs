using System.ComponentModel;

namespace BRINELIO.Common
{
    /// <summary>
    /// 返回请求状态码
    /// </summary>
    public enum StatusCode
    {
        /// <summary>
        /// 未权限
        /// </summary>
        [Description("未权限")]
        Unauthorized = -1,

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
        /// 数据无效
        /// </summary>
        [Description("请求数据无效")]
        Invalid = 3,

        /// <summary>
        /// 数据已存在
        /// </summary>
        [Description("数据已存在")]
        ExistData = 4,

        /// <summary>
        /// 数据已删除
        /// </summary>
        [Description("数据已被删除")]
        Nonexistence = 5,

        /// <summary>
        /// 确认
        /// </summary>
        [Description("再次确认")]
        Confirm = 6
    }
}
