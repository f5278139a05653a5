/*
 * Sends refund and refund-status requests to the Alipay open platform gateway and turns each reply
 * into an AliRefundMsg. The app id and both keys are stored at construction. Each call builds its
 * own client from them, writes the business fields as a hand-assembled JSON string, logs the
 * request and the reply, then maps the reply's code and message to a success flag. Refund and
 * QueryRefund share nothing but those three fields, so they can be called in any order.
 */
using Aop.Api;
using Aop.Api.Domain;
using Aop.Api.Request;
using Aop.Api.Response;
using Newtonsoft.Json;

namespace BRINELIO.Common.Pay.Alipay.Refund
{
    /// <summary>
    /// 支付宝退款
    /// </summary>
    public class AliRefund
    {
        /// <summary>
        /// Set only by the constructor and passed to a new client on every Refund and QueryRefund
        /// call.
        /// </summary>
        private string _appId;
        private string _privateKey;
        private string _publicKey;

        /// <summary>                                                                                                                                                                                                   
        /// 支付宝退款                                                                                                                                                                                                  
        /// </summary>                                                                                                                                                                                                  
        public AliRefund(string appId, string privateKey, string publicKey)
        {
            _appId = appId;
            _privateKey = privateKey;
            _publicKey = publicKey;
        }

        /// <summary>
        /// 退款
        /// </summary>
        /// <param name="orderNo">订单编号</param>
        /// <param name="oudOrderNo">支付宝订单编号</param>
        /// <param name="amount">退款金额</param>
        /// <param name="outRequestNo">业务唯一ID，默认为系统生成</param>
        /// <returns></returns>
        public AliRefundMsg Refund(string orderNo, string oudOrderNo, decimal amount, string outRequestNo)
        {
            // A new client is made per call with JSON format, RSA2 signing and the GBK charset, so
            // nothing is cached between calls.
            IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", _appId, _privateKey, "json", "1.0", "RSA2", _publicKey, "GBK", false);
            AlipayTradeRefundRequest req = new AlipayTradeRefundRequest();

            // The JSON is joined from strings, so the four values go in as given. The amount
            // always has two decimals, so 12.5 becomes "12.50" and 3 becomes "3.00", and the
            // refund reason is the same fixed text every time.
            req.BizContent = "{" +
            string.Format("\"out_trade_no\":\"{0}\",", orderNo) +
            string.Format("\"trade_no\":\"{0}\",", oudOrderNo) +
            string.Format("\"refund_amount\":\"{0}\",",amount.ToString("0.00")) +
            string.Format("\"out_request_no\":\"{0}\",",outRequestNo) +
            "    \"refund_reason\":\"正常退款\"" +
            "  }";

            log4net.ILog log = LogHelper.GetLogger("支付宝退款");
            // From the configuration only the app id is logged, and the keys are not written out.
            log.InfoFormat("【支付宝退款】配置信息：{0}", JsonConvert.SerializeObject(new { appId=_appId }));
            log.InfoFormat("【支付宝退款】请求信息：{0}", JsonConvert.SerializeObject(req));
            AlipayTradeRefundResponse response = client.Execute(req);
            log.InfoFormat("【支付宝退款】返回信息：{0}", JsonConvert.SerializeObject(response));
            // Success needs both the code 10000 and the message Success. Any other reply gives
            // Status false, even a success code with a different message.
            if (response.Code == "10000" && response.Msg == "Success")
            {
                return new AliRefundMsg() {
                    Status = true,
                    RefundNo = response.TradeNo
                };
            }
            else
            {
                // The failure result carries the reply's TradeNo and Msg but not SubMsg, unlike
                // QueryRefund.
                return new AliRefundMsg() {
                    Status = false,
                    RefundNo = response.TradeNo,
                    Msg=response.Msg
                };
            }
        }

        /// <summary>
        /// 查询退款
        /// </summary>
        /// <param name="orderNo">订单编号</param>
        /// <param name="oudOrderNo">支付宝订单编号</param>
        /// <param name="outRequestNo">业务唯一ID，默认为系统生成</param>
        /// <returns></returns>
        public AliRefundMsg QueryRefund(string orderNo, string oudOrderNo, string outRequestNo)
        {
            IAopClient client = new DefaultAopClient("https://openapi.alipay.com/gateway.do", _appId, _privateKey, "json", "1.0", "RSA2", _publicKey, "GBK", false);

            AlipayTradeFastpayRefundQueryRequest req = new AlipayTradeFastpayRefundQueryRequest();
            // Uses the same hand-built JSON as Refund but without amount and reason, and the last
            // field has no trailing comma before the brace.
            req.BizContent = "{" +
            string.Format("\"out_trade_no\":\"{0}\",", orderNo) +
            string.Format("\"trade_no\":\"{0}\",", oudOrderNo) +
            string.Format("\"out_request_no\":\"{0}\"", outRequestNo) +
            "  }";

            log4net.ILog log = LogHelper.GetLogger("支付宝退款查询");
            log.InfoFormat("【支付宝退款查询】请求信息：{0}", JsonConvert.SerializeObject(req));
            AlipayTradeFastpayRefundQueryResponse response = client.Execute(req);
            log.InfoFormat("【支付宝退款查询】返回信息：{0}", JsonConvert.SerializeObject(response));

            // A successful query call says only that the trade was found; the refund was made when
            // the reply carries its amount.
            if (response.Code == "10000" && response.Msg == "Success" && !string.IsNullOrEmpty(response.RefundAmount))
            {
                return new AliRefundMsg() { Status = true };
            }
            else
            {
                // Msg and SubMsg are joined with no separator, so a reply that has both reads as
                // one run of text.
                return new AliRefundMsg() { Status = false, Msg = response.Msg + response.SubMsg };
            }
        }

    }
}
