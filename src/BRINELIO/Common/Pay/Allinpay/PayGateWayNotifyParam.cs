using System;

namespace BRINELIO.Common.Pay.Allinpay
{
    /// <summary>
    /// 盟讯通支付网关回调参数实体
    /// </summary>
    public class PayGateWayNotifyParam: Result
    {
        /// <summary>
        /// 商户代码
        /// </summary>
        public String merchantId { set; get; }
        /// <summary>
        /// 版本号
        /// </summary>
        public String version { set; get; }
        /// <summary>
        /// 语种
        /// </summary>
        public String language { set; get; }
        /// <summary>
        /// 签名方式1-MD5
        /// </summary>
        public String signType { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public String payType { get; set; }
        /// <summary>
        /// 发卡方机构代码
        /// </summary>
        public String issuerId { get; set; }
        /// <summary>
        /// 支付单号
        /// </summary>
        public String paymentOrderId { get; set; }
        /// <summary>
        /// 商户订单号
        /// </summary>
        public String orderNo { get; set; }
        /// <summary>
        /// 商户订单时间
        /// </summary>
        public String orderDatetime { get; set; }
        /// <summary>
        /// 商户订单金额
        /// </summary>
        public String orderAmount { get; set; }
        /// <summary>
        /// 支付完成时间
        /// </summary>
        public String payDatetime { get; set; }
        /// <summary>
        /// 实际支付金额
        /// </summary>
        public String payAmount { get; set; }
        /// <summary>
        /// 扩展信息1
        /// </summary>
        public String ext1 { get; set; }
        /// <summary>
        /// 扩展信息2
        /// </summary>
        public String ext2 { get; set; }
        /// <summary>
        /// 支付结果（“0”未支付，“1”已支付）
        /// </summary>
        public String payResult { get; set; }
        /// <summary>
        /// 错误代码
        /// </summary>
        public String errorCode { get; set; }
        /// <summary>
        /// 返回支付处理的时间
        /// </summary>
        public String returnDatetime { get; set; }
        /// <summary>
        /// 签名
        /// </summary>
        public String signMsg { get; set; }

        

    }
}
