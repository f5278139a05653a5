// Stand-in for the Alipay SDK's client (Aop.Api). It does not reach any payment service: it keeps
// an in-memory ledger of payments and refunds and answers unpaid unless a test has recorded a
// payment with DefaultAopClient.RecordPayment.
using System;
using System.Collections.Generic;
using Aop.Api.Domain;
using Aop.Api.Request;
using Aop.Api.Response;
using Newtonsoft.Json;

namespace Aop.Api
{
    /// <summary>
    /// 开放平台客户端
    /// </summary>
    public interface IAopClient
    {
        T Execute<T>(IAopRequest<T> request) where T : AopResponse;
    }

    /// <summary>
    /// 开放平台请求，业务参数以 JSON 放在 BizContent 中
    /// </summary>
    public interface IAopRequest<T> where T : AopResponse
    {
        string BizContent { get; set; }
    }

    /// <summary>
    /// 开放平台应答：Code "10000" 为成功，"40004" 为业务失败（SubMsg 说明原因）
    /// </summary>
    public abstract class AopResponse
    {
        public string Code { get; set; }
        public string Msg { get; set; }
        public string SubMsg { get; set; }
    }

    /// <summary>
    /// 客户端：按进程内账本处理退款和退款查询
    /// </summary>
    public class DefaultAopClient : IAopClient
    {
        private class Payment
        {
            public string OutTradeNo;
            public string TradeNo;
            public decimal Amount;
            public Dictionary<string, decimal> Refunds = new Dictionary<string, decimal>();
        }

        private static readonly List<Payment> Ledger = new List<Payment>();

        public DefaultAopClient(string serverUrl, string appId, string privateKey, string format, string version,
            string signType, string alipayPublicKey, string charset, bool keyFromFile)
        {
        }

        /// <summary>
        /// 记录一笔已付款的交易（只供测试调用）
        /// </summary>
        public static void RecordPayment(string outTradeNo, string tradeNo, decimal amount)
        {
            lock (Ledger)
            {
                Ledger.Add(new Payment { OutTradeNo = outTradeNo, TradeNo = tradeNo, Amount = amount });
            }
        }

        public T Execute<T>(IAopRequest<T> request) where T : AopResponse
        {
            var content = JsonConvert.DeserializeObject<TradeRefundContent>(request.BizContent);
            T response = Activator.CreateInstance<T>();
            lock (Ledger)
            {
                Payment payment = Ledger.Find(p => (!string.IsNullOrEmpty(content.out_trade_no) && p.OutTradeNo == content.out_trade_no)
                    || (!string.IsNullOrEmpty(content.trade_no) && p.TradeNo == content.trade_no));
                string failure = payment == null ? "交易不存在" : null;
                if (failure == null && request is AlipayTradeRefundRequest)
                {
                    decimal refunded = 0;
                    foreach (var amount in payment.Refunds.Values) refunded += amount;
                    if (payment.Refunds.ContainsKey(content.out_request_no ?? string.Empty))
                        failure = "退款请求号重复";
                    else if (content.refund_amount <= 0 || refunded + content.refund_amount > payment.Amount)
                        failure = "退款金额超限";
                    else
                        payment.Refunds.Add(content.out_request_no ?? string.Empty, content.refund_amount);
                }

                response.Code = failure == null ? "10000" : "40004";
                response.Msg = failure == null ? "Success" : "Business Failed";
                response.SubMsg = failure;
                var refundResponse = response as AlipayTradeRefundResponse;
                if (refundResponse != null && payment != null) refundResponse.TradeNo = payment.TradeNo;
                // A refund query of a paid trade succeeds whether or not the refund was made; only a
                // made refund comes back with its amount.
                var queryResponse = response as AlipayTradeFastpayRefundQueryResponse;
                decimal refundAmount;
                if (queryResponse != null && payment != null && payment.Refunds.TryGetValue(content.out_request_no ?? string.Empty, out refundAmount))
                    queryResponse.RefundAmount = refundAmount.ToString("0.00");
            }
            return response;
        }
    }
}
