/*
 * Result of an Alipay refund or refund query: a success flag, a message and a refund number.
 */
namespace BRINELIO.Common.Pay.Alipay.Refund
{
    public class AliRefundMsg
    {
        public bool Status { get; set; }
        public string Msg { get; set; }
        /// <summary>
        /// 支付宝返回的退款单号
        /// </summary>
        public string RefundNo { get; set; }
    }
}
