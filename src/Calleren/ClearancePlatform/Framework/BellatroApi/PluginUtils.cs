/*
 * Supports PluginService's form-POST calls with fixed credentials and service names, MD5 signing,
 * and Base64 conversion in UTF-8, GBK and GB2312. It also builds the form body, performs the HTTP
 * POST and parses JSON replies. A call runs DictionaryToString to build the body, then DoPost to
 * send it and read the reply through GetResponseAsString. GetResponseInfo or GetStockResponseInfo
 * then turns the text into an object or null. DoPost and PostQequest both assign
 * ServicePointManager.ServerCertificateValidationCallback, a process-wide setting that applies to
 * every HttpWebRequest in the AppDomain. DoPost logs each exchange with the secret field left out.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;
using System.Web.Caching;
using System.Web.Script.Serialization;
using BRINELIO.Common;

namespace Calleren.ClearancePlatform.Framework.BellatroApi
{
    public class PluginUtils
    {
        #region

        public const string AppKey = "YOUR_APP_KEY";
        public const string AppSecret = "YOUR_APP_SECRET";

        public const string SubItemAddMethod = "subItemUpadte";
        public const string SubItemUpdateMethod = "subItemUpadte";
        public const string SubAddSaleOrderMethod = "subAddSaleOrder";
        public const string SubAddPurchaseOrderMethod = "subAddSaleOrder";
        public const string SubStockHeadMethod = "subStockHead";
        public const string PubSyncDeliveryInfoMethod = "pubSyncDeliveryInfo";
        public const string PubSyncItemStockInfoMethod = "pubSyncItemStockInfo";
        public const string Format = "JSON";
        /// <summary>
        /// Milliseconds, so 100000 gives HttpWebRequest a 100-second limit in DoPost.
        /// </summary>
        private const int Timeout = 100000;

        public static string ServiceApiUrl
        {
            // Read from appSettings on every access; a missing key gives null, and
            // WebRequest.Create then throws ArgumentNullException.
            get { return ConfigurationManager.AppSettings["WaidaiServiceApiUrl"]; }
        }

        /// <summary>
        /// base64加密后的数据http://support.top.taobao.com/index.php?app=question&act=detail&question_id=121028
        /// </summary>
        /// <param name="base64Content"></param>
        /// <returns></returns>
        public static string CreateSign(string base64Content, string key)
        {
            // The key is appended, not prepended: content "YWI=" and key "k" are hashed as "YWI=k"
            // by Md52, giving 32 uppercase hex digits.
            var validateStr = base64Content + key;
            return Md52(validateStr);
        }

        /// <summary>
        /// MD5签名加密
        /// </summary>
        /// <param name="sourcein"></param>
        /// <returns></returns>
        public static string Md5(string sourcein)
        {
            MD5 md5 = MD5.Create();
            // GBK bytes are hashed, so for non-ASCII text the result differs from Md52, which
            // hashes UTF-8.
            byte[] md5Bytes = md5.ComputeHash(Encoding.GetEncoding("GBK").GetBytes(sourcein));
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < md5Bytes.Length; i++)
            {
                string tmpStr = md5Bytes[i].ToString("X");
                // "X" gives a single digit for bytes below 16, so a zero is prepended: byte 0x0A
                // becomes "A" and then "0A", keeping two digits per byte.
                if (tmpStr.Length == 1)
                {
                    sb.Append("0");
                }
                sb.Append(tmpStr);
            }
            return sb.ToString().ToUpper();
        }

        /// <summary>
        /// 32位大写
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string Md52(string text)
        {
            // Null, empty or whitespace-only text returns an empty string instead of a hash.
            if (string.IsNullOrWhiteSpace(text)) return string.Empty;
            var sourceBytes = Encoding.UTF8.GetBytes(text);
            byte[] hashedBytes = null;
            using (var md5 = new MD5CryptoServiceProvider()) hashedBytes = md5.ComputeHash(sourceBytes);
            if (hashedBytes == null || hashedBytes.Length == 0) throw new Exception("MD5 加密时异常");

            var sb = new StringBuilder();
            // x2 writes two lowercase digits per byte, which ToUpper turns into the same uppercase
            // form Md5 yields.
            foreach (Byte x in hashedBytes) sb.Append(x.ToString("x2"));
            return sb.ToString().ToUpper();
        }


        /// <summary>
        /// MD5签名加密
        /// </summary>
        /// <param name="sourcein"></param>
        /// <returns></returns>
        public static string Md53(string sourcein)
        {
            MD5 md5 = MD5.Create();
            // Same steps as Md5, but the text is encoded as GB2312 before hashing.
            byte[] md5Bytes = md5.ComputeHash(Encoding.GetEncoding("gb2312").GetBytes(sourcein));
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < md5Bytes.Length; i++)
            {
                string tmpStr = md5Bytes[i].ToString("X");
                if (tmpStr.Length == 1)
                {
                    sb.Append("0");
                }
                sb.Append(tmpStr);
            }
            return sb.ToString().ToUpper();
        }

        /// <summary>
        ///  提交POST请求
        /// </summary>
        /// <param name="requestUrl"></param>
        /// <returns></returns>
        public static string PostQequest(string requestUrl)
        {
            try
            {
                // EscapeUriString escapes characters such as spaces but leaves ? and & alone, so a
                // query string in requestUrl keeps its structure.
                var request = (HttpWebRequest)WebRequest.Create(Uri.EscapeUriString(requestUrl));
                request.Method = "POST";
                // No body is written, so all parameters must already be in requestUrl.
                request.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";

                // Process-wide setting; it replaces whatever callback another part of the program
                // assigned.
                ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;
                using (WebResponse response = request.GetResponse())
                {
                    using (Stream stream = response.GetResponseStream())
                    {
                        if (stream != null)
                        {
                            using (var reader = new StreamReader(stream))
                            {
                                return reader.ReadToEnd();
                            }
                        }
                    }
                }
                // Reached only when the response has no stream, in which case the result is an
                // empty string.
                return "";
            }
            catch(WebException webex)
            {
                throw webex;
            }
        }

        private static bool ValidateServerCertificate(Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Accepts a certificate only when the chain, name and availability checks all passed.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        public static string DoPost(string url, Dictionary<string, string> parameters, bool isUrlEncode = true)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            // Without this, HttpWebRequest may send an Expect: 100-continue header and wait for
            // the server's interim reply before sending the body.
            req.ServicePoint.Expect100Continue = false;
            req.Method = "POST";
            req.KeepAlive = true;
            req.Timeout = Timeout;

            req.ContentType = "application/x-www-form-urlencoded;charset=utf-8";
            // parameterStr is what is sent; logParameterStr is the same body without the secret
            // field and is used only in the log lines.
            var parameterStr = DictionaryToString(parameters, '&', isUrlEncode);
            var logParameterStr = DictionaryToString(
                parameters.Where(p => p.Key != "secret").ToDictionary(p => p.Key, p => p.Value), '&', isUrlEncode);

            // UTF-8 bytes, matching the charset named in ContentType above.
            byte[] postData = Encoding.UTF8.GetBytes(parameterStr);
            // Connection and write failures here happen before the try, so they propagate without
            // the Warn log below.
            Stream reqStream = req.GetRequestStream();
            reqStream.Write(postData, 0, postData.Length);
            reqStream.Close();

            ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;
            try
            {
                // GetResponse throws WebException for error statuses such as 500, so those go to
                // the catch, which logs the exception message instead of a body.
                HttpWebResponse rsp = (HttpWebResponse)req.GetResponse();
                // A reply that names no charset is read as UTF-8, the charset of the request.
                Encoding encoding = rsp.ContentType != null && rsp.ContentType.IndexOf("charset=", StringComparison.OrdinalIgnoreCase) >= 0
                    ? Encoding.GetEncoding(rsp.CharacterSet) : Encoding.UTF8;
                var strResponse = GetResponseAsString(rsp, encoding);
                _logger.Debug(string.Format("POST to \r\n{0}\r\nBody:\r\n{1}\r\n\r\nResponse:\r\n{2}", url,
                    logParameterStr, strResponse));
                return strResponse;
            }
            catch (Exception ex)
            {
                _logger.Warn(string.Format("POST to \r\n{0}\r\nBody:\r\n{1}\r\n\r\nResponse:\r\n{2}", url, logParameterStr,
                    ex.Message));
                // throw; keeps the original stack trace for the caller.
                throw;
            }
        }

        private static string GetResponseAsString(HttpWebResponse rsp, Encoding encoding)
        {
            Stream stream = null;
            StreamReader reader = null;

            try
            {
                // 以字符流的方式读取HTTP响应
                stream = rsp.GetResponseStream();
                reader = new StreamReader(stream, encoding);

                return reader.ReadToEnd();
            }
            finally
            {
                // 释放资源
                if (reader != null) reader.Close();
                if (stream != null) stream.Close();
                // The response is closed here too, so a caller must not read rsp after this
                // returns.
                if (rsp != null) rsp.Close();
            }
        }

        /// <summary>
        /// Entries with an empty key or value are skipped. For example, a=1, b="" and c="x y" with
        /// '&amp;' and isUrlEncode true give "a=1&amp;c=x+y", with the last separator trimmed.
        /// </summary>
        public static string DictionaryToString(Dictionary<string, string> dictionary, char separator, bool isUrlEncode)
        {
            StringBuilder stringBuilder = new StringBuilder();

            foreach (var key in dictionary.Keys)
            {
                var value = dictionary[key];

                if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
                {
                    // Only values are URL-encoded; keys are written as they are.
                    if (isUrlEncode) value = HttpUtility.UrlEncode(value);
                    stringBuilder.AppendFormat("{0}={1}{2}", key, value, separator);
                }
            }
            if (stringBuilder.Length > 0)
            {
                
                return stringBuilder.ToString().TrimEnd(separator);
            }
            return stringBuilder.ToString();
        }


        //base64加密
        public static string EncodeBase64Utf8(string content)
        {
            // Example: "ab" is the UTF-8 bytes 0x61 0x62, which encode to "YWI=".
            byte[] bt = Encoding.UTF8.GetBytes(content);
            return Convert.ToBase64String(bt);
        }
        //base64加密
        public static string EncodeBase64Gbk(string content)
        {
            // For non-ASCII text, GBK bytes differ from UTF-8, so the Base64 result differs from
            // EncodeBase64Utf8.
            byte[] bt = Encoding.GetEncoding("GBK").GetBytes(content);
            return Convert.ToBase64String(bt);
        }
        //base64加密
        public static string EncodeBase64Gb2312(string content)
        {
            byte[] bt = Encoding.GetEncoding("gb2312").GetBytes(content);
            return Convert.ToBase64String(bt);
        }

        //解密
        public static string DecryptBase64Gbk(string content)
        {
            // Throws FormatException when content is not valid Base64.
            byte[] outputb = Convert.FromBase64String(content);
            return Encoding.GetEncoding("GBK").GetString(outputb);
        }

        //解密
        public static string DecryptBase64Utf8(string content)
        {
            byte[] outputb = Convert.FromBase64String(content);
            return Encoding.GetEncoding("utf-8").GetString(outputb);
        }

        public static PluginResponseBase GetResponseInfo(string responseJson)
        {
            // An empty body and any deserialization failure both give null, so a caller cannot
            // tell the two apart.
            if (string.IsNullOrEmpty(responseJson)) return null;

            try
            {
                var serializer = new JavaScriptSerializer();
                return serializer.Deserialize<PluginResponseBase>(responseJson);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static StockResponse GetStockResponseInfo(string responseJson)
        {
            if (string.IsNullOrEmpty(responseJson)) return null;

            try
            {
                var serializer = new JavaScriptSerializer();
                // Same handling as GetResponseInfo, but for the StockResponse shape.
                return serializer.Deserialize<StockResponse>(responseJson);
            }
            catch (Exception)
            {
                return null;
            }
        }
        public static string EbpCode = "ebp01";
        public static string EbpName = "示例平台";
        public static string EbcCode = "12221111";
        public static string EbcName = "33333333";
        //用于记录日志
        private static readonly log4net.ILog _logger = LogHelper.GetLogger(typeof(PluginUtils));
        #endregion
    }
}
