using System.ComponentModel;

namespace BRINELIO.Common.Pay.WeiXinPays
{   
    /// <summary>
    /// 微信退款查询类型
    /// </summary>
    public enum WXRefundQueryEnum
    {
        /// <summary>
        /// 处理中
        /// </summary>
        [Description("处理中")]
        Handling = 0,
        /// <summary>
        /// 退款失败
        /// </summary>
        [Description("退款失败")]
        Fail = 1,
        /// <summary>
        /// 退款成功
        /// </summary>
        [Description("退款成功")]
        Succeed = 2
    }

    
}
