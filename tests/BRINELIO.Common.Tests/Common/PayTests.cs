/*
 * Checks the payment helpers: the gateway request's MD5 signature and the self-submitting HTML
 * form it renders, and the settings a default gateway parameter reads. It also checks AliRefund
 * before and after DefaultAopClient.RecordPayment has been called for a trade.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Aop.Api;
using BRINELIO.Common.Pay.Alipay.Refund;
using BRINELIO.Common.Pay.Allinpay;
using Xunit;

namespace BRINELIO.Common.Tests.Common
{
    public class PayTests
    {
        private static PayGateWayConfig Config()
        {
            return new PayGateWayConfig
            {
                inputCharset = "1", key = "k1", language = "1", merchantId = "m1", pickupUrl = "http://shop/p",
                receiveUrl = "http://shop/r", serverURL = "http://pay/gw", signType = "0", version = "v1.0"
            };
        }

        /// <summary>
        /// BitConverter gives upper-case hex pairs joined by hyphens; dropping the hyphens yields
        /// the format SignMsg is compared in.
        /// </summary>
        private static string Md5Upper(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
        }

        [Fact]
        public void PayGateWayRequestSignsTheNonBlankPairsAndBuildsASubmittingForm()
        {
            var param = new PayGateWayRequestParam(Config())
            {
                orderNo = "NO1", orderAmount = "100", orderDatetime = "20260101120000", payType = "0",
                productName = "it's", customsExt = "ext"
            };
            var request = new PayGateWayRequest(param);

            // The signed text is the pairs in this fixed order, with key=k1 last. customsExt is
            // posted in the form but not signed, and it's is signed raw.
            string signed = "inputCharset=1&pickupUrl=http://shop/p&receiveUrl=http://shop/r&version=v1.0&language=1&signType=0"
                + "&merchantId=m1&orderNo=NO1&orderAmount=100&orderDatetime=20260101120000&productName=it's&payType=0&key=k1";
            Assert.Equal(Md5Upper(signed), request.SignMsg);

            string html = request.RequestFromHtml;
            Assert.StartsWith("<form id = 'form1' name = 'form1' action = 'http://pay/gw' method = 'post'>", html);
            // In the form the apostrophe is HTML-encoded as &#39;, so the value cannot end the
            // single-quoted attribute.
            Assert.Contains("<input type='hidden' name='productName' value='it&#39;s'/>", html);
            Assert.Contains("<input type='hidden' name='customsExt' value='ext'/>", html);
            Assert.Contains("<input type='hidden' name='signMsg' value='" + request.SignMsg + "'/>", html);
            // The key goes only into the signature and is not posted as a field.
            Assert.DoesNotContain("name='key'", html);
            Assert.EndsWith("<script>document.forms['form1'].submit();</script>", html);
        }

        [Fact]
        public void PayGateWayRequestParamReadsItsSettings()
        {
            var config = new PayGateWayRequestParam().Config;
            // The default constructor reads these values from the test run's settings.
            Assert.Equal("settings-key", config.key);
            Assert.Equal("100020091218001", config.merchantId);
            Assert.Equal("http://pay.example.test/gateway", new PayGateWayRequest(new PayGateWayRequestParam()).ServerURL);
        }

        [Fact]
        public void AliRefundFailsUnpaidAndSucceedsAfterAPayment()
        {
            var refund = new AliRefund("app", "private", "public");
            AliRefundMsg unpaid = refund.Refund("ORDER-X", "TRADE-X", 1m, "R0");
            Assert.False(unpaid.Status);
            Assert.Equal("Business Failed", unpaid.Msg);

            // Refund succeeds only once the trade is recorded as paid. RefundNo echoes the trade
            // number, and a query finds R1 but not R2, which was never requested.
            DefaultAopClient.RecordPayment("ORDER-1", "TRADE-1", 12.5m);
            AliRefundMsg paid = refund.Refund("ORDER-1", "TRADE-1", 12.5m, "R1");
            Assert.True(paid.Status);
            Assert.Equal("TRADE-1", paid.RefundNo);
            Assert.True(refund.QueryRefund("ORDER-1", "TRADE-1", "R1").Status);
            Assert.False(refund.QueryRefund("ORDER-1", "TRADE-1", "R2").Status);
        }
    }
}
