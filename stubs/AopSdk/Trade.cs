// Stand-in for the Alipay SDK's trade refund requests, responses and domain model (Aop.Api.Request,
// Aop.Api.Response, Aop.Api.Domain); DefaultAopClient in AopClient.cs answers them.
namespace Aop.Api.Domain
{
    /// <summary>
    /// 退款及退款查询的业务参数（BizContent 解析后的内容）
    /// </summary>
    public class TradeRefundContent
    {
        public string out_trade_no { get; set; }
        public string trade_no { get; set; }
        public decimal refund_amount { get; set; }
        public string out_request_no { get; set; }
        public string refund_reason { get; set; }
    }
}

namespace Aop.Api.Response
{
    /// <summary>
    /// 退款应答
    /// </summary>
    public class AlipayTradeRefundResponse : AopResponse
    {
        public string TradeNo { get; set; }
    }

    /// <summary>
    /// 退款查询应答
    /// </summary>
    public class AlipayTradeFastpayRefundQueryResponse : AopResponse
    {
        /// <summary>
        /// 该笔退款的金额；退款不存在或未成功时为空
        /// </summary>
        public string RefundAmount { get; set; }
    }
}

namespace Aop.Api.Request
{
    using Aop.Api.Response;

    /// <summary>
    /// 退款请求
    /// </summary>
    public class AlipayTradeRefundRequest : IAopRequest<AlipayTradeRefundResponse>
    {
        public string BizContent { get; set; }
    }

    /// <summary>
    /// 退款查询请求
    /// </summary>
    public class AlipayTradeFastpayRefundQueryRequest : IAopRequest<AlipayTradeFastpayRefundQueryResponse>
    {
        public string BizContent { get; set; }
    }
}
