/*
 * Runs PluginService and PluginUtils against a warehouse service that Stand.Ensure prepares before
 * each test. Order, purchase, return, cancel and stock calls check both the reply flag and the
 * request and response text returned through out parameters. Separate tests cover signing, the MD5
 * and Base64 helpers, form encoding and parsing replies that are not JSON.
 */
using System.Collections.Generic;
using System.Net;
using Calleren.ClearancePlatform.Framework.BellatroApi;
using Xunit;

namespace BRINELIO.Common.Tests.Framework
{
    public class WarehouseTests
    {
        private readonly PluginService _service = new PluginService();

        /// <summary>
        /// xUnit builds a new instance for each test, so Ensure runs before every test.
        /// </summary>
        public WarehouseTests()
        {
            Stand.Ensure();
        }

        /// <summary>
        /// Adds a sale order and checks the reply message, that the form names the service and
        /// carries the content as UTF-8 Base64, and that the raw response holds a success flag.
        /// </summary>
        private string AddOrder(string code)
        {
            string request, response;
            string content = "{\"orderCode\":\"" + code + "\",\"itemCode\":\"SKU1\",\"note\":\"易碎\"}";
            var reply = _service.SubAddSaleOrder(content, out request, out response);
            Assert.Equal("success", reply.flag);
            Assert.Equal("订单已接收：" + code, reply.message);
            Assert.Contains("service=subAddSaleOrder", request);
            Assert.Contains("content=" + PluginUtils.EncodeBase64Utf8(content), request);
            Assert.Contains("\"flag\":\"success\"", response);
            return code;
        }

        [Fact]
        public void SignedOrdersAreAcceptedAndThenCancelledReturnedOrRefusedAsRepeats()
        {
            string code = AddOrder("SO-1");
            string request, response;
            Assert.Equal("success", _service.SubAddPurchaseOrder("{\"orderCode\":\"PO-1\"}", out request, out response).flag);
            // The purchase call's recorded request also names subAddSaleOrder.
            Assert.Contains("service=subAddSaleOrder", request);
            Assert.Contains("\"flag\":\"success\"", response);
            // Sending the same purchase order code again is refused as a repeat.
            Assert.Equal("failure", _service.SubAddPurchaseOrder("{\"orderCode\":\"PO-1\"}", out request, out response).flag);

            Assert.Equal("success", _service.SubSaleReturnPlan(new SaleReturnPlan { orderCode = code, itemCode = "SKU1", quantity = 1 }).flag);
            var cancel = _service.CancelOrderService(code, out request, out response);
            Assert.Equal("success", cancel.flag);
            // The cancel form has encrypt=0 and plain JSON content, and the app secret itself
            // never appears in the request.
            Assert.Contains("encrypt=0", request);
            Assert.Contains("content={\"orderCode\":\"SO-1\"}", request);
            Assert.DoesNotContain(PluginUtils.AppSecret, request);
        }

        [Fact]
        public void CancelOfAnUnknownOrderFails()
        {
            string request, response;
            var reply = _service.CancelOrderService("NOPE", out request, out response);
            Assert.Equal("failure", reply.flag);
            Assert.Equal("ORDER_NOT_FOUND", reply.code);
        }

        [Fact]
        public void StockChangesAnswerTheNewLevelAndRefuseToGoBelowZero()
        {
            var added = _service.SubStockHead(new StockRequest { itemCode = "SKU-S", quantity = 5 });
            Assert.Equal("success", added.flag);
            Assert.Equal(5, added.quantity);

            // 5 minus 6 would leave -1, so the change is refused and the reply still reports 5.
            var refused = _service.SubStockHead(new StockRequest { itemCode = "SKU-S", quantity = -6 });
            Assert.Equal("failure", refused.flag);
            Assert.Equal(5, refused.quantity);
        }

        [Fact]
        public void ContentWithAWrongSignatureIsRefused()
        {
            // Built by hand so the secret is signed with a key other than the real one; the
            // service must answer SIGN_ERROR.
            var form = new Dictionary<string, string>
            {
                { "appkey", PluginUtils.AppKey }, { "service", PluginUtils.SubAddSaleOrderMethod }, { "format", PluginUtils.Format },
                { "encrypt", "1" }, { "secret", PluginUtils.CreateSign("e30=", "wrong") }, { "content", "e30=" }
            };
            var reply = PluginUtils.GetResponseInfo(PluginUtils.DoPost(PluginUtils.ServiceApiUrl, form));
            Assert.Equal("failure", reply.flag);
            Assert.Equal("SIGN_ERROR", reply.code);
        }

        [Fact]
        public void PostQequestReturnsTheReplyBody()
        {
            // With service=none and no content, the reply carries INVALID_CONTENT.
            var reply = PluginUtils.GetResponseInfo(PluginUtils.PostQequest(PluginUtils.ServiceApiUrl + "?service=none"));
            Assert.Equal("INVALID_CONTENT", reply.code);
        }

        [Fact]
        public void Md5VariantsDifferOnChineseTextOnly()
        {
            // Upper-case hex of the standard MD5 of "abc".
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", PluginUtils.Md5("abc"));
            Assert.Equal(PluginUtils.Md5("abc"), PluginUtils.Md52("abc"));
            Assert.Equal(PluginUtils.Md5("abc"), PluginUtils.Md53("abc"));
            // The variants agree on ASCII, but Md52 gives a different hash for Chinese text while
            // Md53 matches Md5.
            Assert.NotEqual(PluginUtils.Md5("中文"), PluginUtils.Md52("中文"));
            Assert.Equal(PluginUtils.Md5("中文"), PluginUtils.Md53("中文"));
            // CreateSign(content, key) equals Md52 of content followed by key, here "abc" + "k".
            Assert.Equal(PluginUtils.Md52("abck"), PluginUtils.CreateSign("abc", "k"));
            // Whitespace-only input gives an empty string, not a hash.
            Assert.Equal(string.Empty, PluginUtils.Md52(" "));
        }

        [Fact]
        public void Base64PairsRoundTrip()
        {
            Assert.Equal("中文 a+b", PluginUtils.DecryptBase64Utf8(PluginUtils.EncodeBase64Utf8("中文 a+b")));
            Assert.Equal("中文 a+b", PluginUtils.DecryptBase64Gbk(PluginUtils.EncodeBase64Gbk("中文 a+b")));
            // GBK and GB2312 produce the same Base64 for these two characters.
            Assert.Equal(PluginUtils.EncodeBase64Gbk("中文"), PluginUtils.EncodeBase64Gb2312("中文"));
        }

        [Fact]
        public void DictionaryToStringDropsEmptyValuesAndEncodesOnlyWhenAsked()
        {
            var dict = new Dictionary<string, string> { { "a", "1 2" }, { "b", "" }, { "c", "x&y" } };
            // The empty value for "b" drops the pair completely; without encoding, the "&" inside
            // "x&y" stays as is.
            Assert.Equal("a=1 2&c=x&y", PluginUtils.DictionaryToString(dict, '&', false));
            // With encoding, the space becomes "+" and "&" becomes "%26".
            Assert.Equal("a=1+2&c=x%26y", PluginUtils.DictionaryToString(dict, '&', true));
            Assert.Equal(string.Empty, PluginUtils.DictionaryToString(new Dictionary<string, string>(), '&', true));
        }

        [Fact]
        public void GetResponseInfoIsNullForEmptyOrNonJsonText()
        {
            Assert.Null(PluginUtils.GetResponseInfo(""));
            Assert.Null(PluginUtils.GetResponseInfo("<html>"));
            Assert.Null(PluginUtils.GetStockResponseInfo("not json"));
        }
    }
}
