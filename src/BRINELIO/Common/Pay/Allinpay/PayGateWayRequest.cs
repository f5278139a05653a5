/*
 * Builds a signed payment request for the Allinpay gateway as an HTML form that submits itself.
 * All the work happens in the constructor. It copies the parameter entity and its Config into a
 * key/value dictionary, MD5-signs that dictionary, and renders the form from the dictionary and
 * the signature. The results sit in privately set properties, so changing RequestParam's fields
 * after construction does not change SignMsg or RequestFromHtml.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;

namespace BRINELIO.Common.Pay.Allinpay
{
    /// <summary>
    /// 盟讯通请求类（请求支付网关）
    /// </summary>
    public class PayGateWayRequest
    {

        /// <summary>
        /// 支付网关url
        /// </summary>
        public string ServerURL
        {

            // Read from the parameter entity's Config on each access rather than copied at
            // construction.
            get { return RequestParam.Config.serverURL; }
        }
        /// <summary>
        /// 请求参数实体（运营人需要为该属性赋值）
        /// </summary>
        public PayGateWayRequestParam RequestParam { get; private set; }
        /// <summary>
        /// 请求参数集合
        /// </summary>
        public Dictionary<string, string> RequestParamDic { get; private set; }
        /// <summary>
        /// 签名
        /// </summary>
        public string SignMsg { get; private set; }
        /// <summary>
        /// 自动提交表单
        /// </summary>
        public string RequestFromHtml { get; private set; }

        /// <summary>
        /// 初始化一个<see cref="PayGateWayRequest"/>类型的实例
        /// </summary>
        /// <param name="requestParam">请求参数实体</param>
        public PayGateWayRequest(PayGateWayRequestParam requestParam)
        {
            this.RequestParam = requestParam;

            // The order matters because each step reads the previous step's result: first the
            // dictionary, then the signature, then the form.
            this.RequestParamDic = GetRequestParamDic();
            this.SignMsg = GetSignMsg(this.RequestParamDic);

            this.RequestFromHtml = GetRequestFromHtml(this.RequestParamDic, this.SignMsg);
        }

        /// <summary>
        /// 获取请求参数
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> GetRequestParamDic()
        {
            // The signing loop walks the pairs in the dictionary's enumeration order, so the
            // sequence of these Add calls shapes the signed string.
            Dictionary<string, string> requestParamDic = new Dictionary<string, string>();
            requestParamDic.Add("inputCharset", RequestParam.Config.inputCharset);
            requestParamDic.Add("pickupUrl", RequestParam.Config.pickupUrl);
            requestParamDic.Add("receiveUrl", RequestParam.Config.receiveUrl);
            requestParamDic.Add("version", RequestParam.Config.version);
            requestParamDic.Add("language", RequestParam.Config.language);
            requestParamDic.Add("signType", RequestParam.Config.signType);
            requestParamDic.Add("merchantId", RequestParam.Config.merchantId);
            requestParamDic.Add("payerName", RequestParam.payerName);
            requestParamDic.Add("payerEmail", RequestParam.payerEmail);
            requestParamDic.Add("payerTelephone", RequestParam.payerTelephone);
            requestParamDic.Add("payerIDCard", RequestParam.payerIDCard);
            requestParamDic.Add("pid", RequestParam.pid);
            requestParamDic.Add("orderNo", RequestParam.orderNo);
            requestParamDic.Add("orderAmount", RequestParam.orderAmount);
            requestParamDic.Add("orderCurrency", RequestParam.orderCurrency);
            requestParamDic.Add("orderDatetime", RequestParam.orderDatetime);
            requestParamDic.Add("orderExpireDatetime", RequestParam.orderExpireDatetime);
            requestParamDic.Add("productName", RequestParam.productName);
            requestParamDic.Add("productPrice", RequestParam.productPrice);
            requestParamDic.Add("productNum", RequestParam.productNum);
            requestParamDic.Add("productId", RequestParam.productId);
            requestParamDic.Add("productDesc", RequestParam.productDesc);
            requestParamDic.Add("ext1", RequestParam.ext1);
            requestParamDic.Add("ext2", RequestParam.ext2);
            requestParamDic.Add("extTL", RequestParam.extTL);
            requestParamDic.Add("payType", RequestParam.payType);
            requestParamDic.Add("issuerId", RequestParam.issuerId);
            requestParamDic.Add("pan", RequestParam.pan);
            requestParamDic.Add("tradeNature", RequestParam.tradeNature);
            requestParamDic.Add("key", RequestParam.Config.key);
            requestParamDic.Add("customsExt", RequestParam.customsExt);

          
            return requestParamDic;
        }

        /// <summary>
        /// 获取签名值
        /// </summary>
        /// <param name="requestParamDic">请求参数集合</param>
        /// <returns></returns>
        private string GetSignMsg(Dictionary<string, string> requestParamDic)
        {
            
            string signMsg=string.Empty;
            foreach (var item in requestParamDic)
            {
                // Null, empty or whitespace values, and customsExt, are left out of the signature
                // but still go into the form as hidden inputs.
                if (!string.IsNullOrWhiteSpace(item.Value) && item.Key != "customsExt")
                {
                    // Example: with only orderNo=A1, orderAmount=100 and key=K non-empty, the loop
                    // yields orderNo=A1&orderAmount=100&key=K& before trimming.
                    signMsg += string.Format("{0}={1}&", item.Key, item.Value);
                }
            }
            
            // Drops the final separator so the string ends with the last value, as in
            // orderNo=A1&orderAmount=100&key=K.
            signMsg = signMsg.TrimEnd('&');
            // With MD5, HashPasswordForStoringInConfigFile returns the digest as uppercase
            // hexadecimal, and that string becomes SignMsg.
            signMsg = FormsAuthentication.HashPasswordForStoringInConfigFile(signMsg, "MD5");

            return signMsg;
        }

        /// <summary>
        /// 获取提交网关页面的html文档
        /// </summary>
        /// <param name="requestParamDic">请求参数集合</param>
        /// <param name="signMsg">签名</param>
        /// <returns></returns>
        private string GetRequestFromHtml(Dictionary<string, string> requestParamDic, string signMsg)
        {
            StringBuilder tmpSb = new StringBuilder();

            // The URL and every name and value are attribute-encoded, so quotes or angle brackets
            // in order data are written as entities and stay part of the value.
            tmpSb.AppendFormat("<form id = 'form1' name = 'form1' action = '{0}' method = 'post'>", HttpUtility.HtmlAttributeEncode(ServerURL));
            foreach (var item in requestParamDic)
            {
                // The merchant key is the only entry not posted. The gateway gets the signature
                // built with the key instead of the key itself.
                if (item.Key == "key")
                    continue;
                tmpSb.AppendFormat("<input type='hidden' name='{0}' value='{1}'/>", HttpUtility.HtmlAttributeEncode(item.Key), HttpUtility.HtmlAttributeEncode(item.Value));
            }

            // The signature is appended after all the request fields, under the name signMsg.
            tmpSb.AppendFormat("<input type='hidden' name='{0}' value='{1}'/>", "signMsg", HttpUtility.HtmlAttributeEncode(signMsg));

            tmpSb.Append("<input type='submit' style='display:none;'></form>");

            // The script submits form1 as soon as the page reaches it, so this id must match the
            // form's id. The submit button is hidden, so the user sees no control.
            tmpSb.Append("<script>document.forms['form1'].submit();</script>");

            return tmpSb.ToString();
        }
    }
}
