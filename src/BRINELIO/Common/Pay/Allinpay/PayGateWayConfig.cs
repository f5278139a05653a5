namespace BRINELIO.Common.Pay.Allinpay
{
    /// <summary>
    /// 支付网关配置实体
    /// </summary>
    public class PayGateWayConfig
    {
        /// <summary>
        /// 字符集
        /// </summary>
        public string inputCharset { get; set; }
        /// <summary>
        /// 签名密钥（参与签名，不提交）
        /// </summary>
        public string key { get; set; }
        /// <summary>
        /// 语种
        /// </summary>
        public string language { get; set; }
        /// <summary>
        /// 商户代码
        /// </summary>
        public string merchantId { get; set; }
        /// <summary>
        /// 付款后的取货地址
        /// </summary>
        public string pickupUrl { get; set; }
        /// <summary>
        /// 支付结果的通知地址
        /// </summary>
        public string receiveUrl { get; set; }
        /// <summary>
        /// 支付网关url
        /// </summary>
        public string serverURL { get; set; }
        /// <summary>
        /// 签名方式
        /// </summary>
        public string signType { get; set; }
        /// <summary>
        /// 版本号
        /// </summary>
        public string version { get; set; }
    }
}
