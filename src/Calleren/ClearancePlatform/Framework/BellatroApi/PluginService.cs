/*
 * Calls a remote service API by HTTP form POST, each method sending one service with the fields
 * appkey, service, format, encrypt, secret and content. A method fills the field dictionary,
 * builds content, posts it through PluginUtils.DoPost to the configured ServiceApiUrl, and turns
 * the reply into an object with PluginUtils.GetResponseInfo or GetStockResponseInfo. Both parsers
 * give null for an empty or unparsable body. SubAddSaleOrder and SubAddPurchaseOrder send the
 * trimmed text Base64-encoded and signed with CreateSign; the other methods send plain JSON from
 * the instance's JavaScriptSerializer. Methods with out parameters also hand back the unencoded
 * request text and the raw reply.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using BRINELIO.Common;

namespace Calleren.ClearancePlatform.Framework.BellatroApi
{
    public class PluginService
    {
        /// <summary>
        /// 单个操作
        /// </summary>
        /// <param name="content"></param>
        /// <param name="requestStr">外面传入一个值，单纯记录请求的文本信息</param>
        /// <param name="responesStr">外面传入一个值，单纯记录相应的文本信息</param>
        /// <returns></returns>
        public PluginResponseBase SubAddSaleOrder(string content,
            out string requestStr, out string responesStr,
            string encrypt = "1")
        {
            // DictionaryToString leaves out any field whose value is null or empty, so an empty
            // encrypt argument is simply absent from the posted body.
            var dict = new Dictionary<string, string>
            {
                {"appkey", PluginUtils.AppKey},
                {"service", PluginUtils.SubAddSaleOrderMethod},
                {"format", PluginUtils.Format},
                {"encrypt", encrypt}
            };
            // The content is trimmed and Base64-encoded before signing, and the same string is
            // sent as content. If base64Content changed after CreateSign, the signature would no
            // longer match the body.
            string base64Content = PluginUtils.EncodeBase64Utf8(content.Trim()).Trim();
            // CreateSign hashes base64Content followed by AppSecret with MD5 and returns 32
            // uppercase hex digits; for content "ab" the signed text is "YWI=" plus the secret.
            var secret = PluginUtils.CreateSign(base64Content, PluginUtils.AppSecret);
            dict.Add("secret", secret);
            dict.Add("content", base64Content);
            string response = PluginUtils.DoPost(PluginUtils.ServiceApiUrl, dict);
            // DoPost rethrows network failures and HTTP error statuses, so only a received body
            // reaches here; a null ret means that body was empty or not valid JSON for
            // PluginResponseBase.
            var ret = PluginUtils.GetResponseInfo(response);

            // Built without URL encoding, so it reads as plain text; the body DoPost sends is
            // URL-encoded. It includes the secret field.
            requestStr = PluginUtils.DictionaryToString(dict, '&', false);
            responesStr = response;
            return ret;
        }

        /// <summary>
        /// 供应商取消确认逻辑
        /// </summary>
        /// <param name="orderCode"></param>
        /// <param name="requestStr"></param>
        /// <param name="responesStr"></param>
        /// <param name="encrypt"></param>
        /// <returns></returns>
        public PluginResponseBase CancelOrderService(string orderCode,
            out string requestStr, out string responesStr, string encrypt = "1")
        {
            // Whatever the caller passes, encrypt is sent as "0" here, and content below is plain
            // JSON, not Base64.
            encrypt = "0";
            var dict = new Dictionary<string, string>
            {
                {"appkey", PluginUtils.AppKey},
                {"service", "cancelOrderService"},
                {"format", PluginUtils.Format},
                {"encrypt", encrypt}
            };
            CancelOrderInfo cancelOrderInfo = new CancelOrderInfo()
            {
                orderCode = orderCode
            };
            // JavaScriptSerializer writes public properties by name, so with orderCode "A1" the
            // serialized text contains "orderCode":"A1".
            string json = _jsSerializer.Serialize(cancelOrderInfo);

            // Signed over the JSON text itself, since this method does no Base64 step.
            var secret = PluginUtils.CreateSign(json, PluginUtils.AppSecret);

            dict.Add("secret", secret);
            dict.Add("content", json);
            string response = PluginUtils.DoPost(PluginUtils.ServiceApiUrl, dict);
            var ret = PluginUtils.GetResponseInfo(response);

            requestStr = PluginUtils.DictionaryToString(dict, '&', false);
            responesStr = response;

            return ret;
        }


        /// <summary>
        /// 提交退货单
        /// </summary>
        /// <param name="returnPlan"></param>
        /// <param name="encrypt"></param>
        /// <returns></returns>
        public PluginResponseBase SubSaleReturnPlan(SaleReturnPlan returnPlan, string encrypt = "1")
        {
            encrypt = "0";
            var dict = new Dictionary<string, string>
            {
                {"appkey", PluginUtils.AppKey},
                {"service", "subSaleReturnPlan"},
                {"format", PluginUtils.Format},
                {"encrypt", encrypt}
            };
            string json = _jsSerializer.Serialize(returnPlan);

            var secret = "test";

            dict.Add("secret", secret);
            dict.Add("content", json);
            string response = PluginUtils.DoPost(PluginUtils.ServiceApiUrl, dict);
            var ret = PluginUtils.GetResponseInfo(response);

            // This method has no out parameters, so the request and reply text are only seen in
            // the debug log that DoPost writes.
            return ret;
        }

        /// <summary>
        /// 供应商库存调整
        /// </summary>
        /// <param name="request"></param>
        /// <param name="encrypt"></param>
        /// <returns></returns>
        public StockResponse SubStockHead(StockRequest request, string encrypt = "1")
        {
            encrypt = "0";
            var dict = new Dictionary<string, string>
            {
                {"appkey", PluginUtils.AppKey},
                {"service", PluginUtils.SubStockHeadMethod},
                {"format", PluginUtils.Format},
                {"encrypt", encrypt}
            };
            string json = _jsSerializer.Serialize(request);

            var secret = "test";

            dict.Add("secret", secret);
            dict.Add("content", json);
            string response = PluginUtils.DoPost(PluginUtils.ServiceApiUrl, dict);
            // Parsed as StockResponse rather than PluginResponseBase, with the same null result
            // for an empty or unparsable body.
            var ret = PluginUtils.GetStockResponseInfo(response);

            return ret;
        }

        /// <summary>
        /// Sends SubAddPurchaseOrderMethod, which holds the same service name as
        /// SubAddSaleOrderMethod.
        /// </summary>
        public PluginResponseBase SubAddPurchaseOrder(string content,
            out string requestStr, out string responesStr,
            string encrypt = "1")
        {
            var dict = new Dictionary<string, string>
            {
                {"appkey", PluginUtils.AppKey},
                {"service", PluginUtils.SubAddPurchaseOrderMethod},
                {"format", PluginUtils.Format},
                {"encrypt", encrypt}
            };
            // A null content throws NullReferenceException from Trim before any request is made;
            // the steps after this match SubAddSaleOrder.
            string base64Content = PluginUtils.EncodeBase64Utf8(content.Trim()).Trim();
            var secret = PluginUtils.CreateSign(base64Content, PluginUtils.AppSecret);
            dict.Add("secret", secret);
            dict.Add("content", base64Content);
            string response = PluginUtils.DoPost(PluginUtils.ServiceApiUrl, dict);
            var ret = PluginUtils.GetResponseInfo(response);

            requestStr = PluginUtils.DictionaryToString(dict, '&', false);
            responesStr = response;
            return ret;
        }
        /// <summary>
        /// One serializer per PluginService instance, used by the three JSON-sending methods.
        /// </summary>
        private readonly JavaScriptSerializer _jsSerializer = new JavaScriptSerializer();

        //用于记录日志
        private readonly log4net.ILog _logger = LogHelper.GetLogger(typeof(PluginService));
    }
}
