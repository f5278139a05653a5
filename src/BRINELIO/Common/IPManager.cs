/*
 * Finds this machine's public IPv4 address by scraping an external page, then asks an external
 * lookup service about that address and deserializes the JSON reply into IPResult and IPData. InIP
 * and the two InIPList overloads separately match an address against dot-separated whitelist
 * patterns. The string overload splits its text into lines, and the array overload tries each
 * pattern in order. GetIPAddress reads the client address from the current HTTP request. Both
 * lookups make blocking network calls.
 */
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Net;
using System.IO;
using Newtonsoft.Json;

namespace BRINELIO.Common
{
    /// <summary>
    /// IP地址辅助类
    /// </summary>
    public class IPManager
    {
        /// <summary>
        /// 获取IP地址的常用信息
        /// </summary>
        /// <returns></returns>
        public static IPResult GetModel()
        {
            // An empty result from the page scrape ends here with null, so no lookup request is
            // sent.
            string ip = GetIP();
            if (string.IsNullOrEmpty(ip))
                return null;

            string requestUrl = string.Format("http://ip.taobao.com/service/getIpInfo.php?ip={0}", ip);
            HttpWebRequest request = WebRequest.Create(requestUrl) as HttpWebRequest;

            request.Method = "GET";
            // This is a blocking call; an error HTTP status surfaces as an exception from
            // GetResponse rather than as a null result.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();

            using (Stream stream = response.GetResponseStream())
            {
                // A missing or unreadable response body yields null instead of throwing.
                if (stream == null || !stream.CanRead)
                    return null;

                StreamReader sr = new StreamReader(stream, Encoding.UTF8);
                string value = sr.ReadToEnd();
                // The body is read as UTF-8 and mapped onto IPResult through the JsonProperty
                // names code and data.
                return JsonConvert.DeserializeObject<IPResult>(value);
            }
        }

        /// <summary>
        /// 在访问白名单中
        /// </summary>
        /// <param name="sourceIP">要验证的IP</param>
        /// <param name="targetIP">IP格式必需为4段，每一段都由3数字组成，不足3位用0补足，例：192.168.1.1 可以 为 192.168.001.004，且每一段都可以使用*号表示通配符</param>
        /// <returns></returns>
        public static bool InIP(string sourceIP, string targetIP)
        {
            // A null or empty value on either side counts as not listed.
            if (string.IsNullOrEmpty(sourceIP) || string.IsNullOrEmpty(targetIP))
                return false;

            string[] sourceIPGroup, targetIPGroup;
            sourceIPGroup = StringHelper.SplitString(sourceIP, ".");
            targetIPGroup = StringHelper.SplitString(targetIP, ".");

            int groupLen = sourceIPGroup.Length;
            for (int i = 0; i < groupLen; i++)
            {
                // A "*" segment matches any value, and the later segments are still checked.
                // Segments are compared as plain text, so "1" and "001" differ. Both sides need
                // the same padding.
                if (targetIPGroup[i] != "*" && sourceIPGroup[i] != targetIPGroup[i])
                {
                    return false;
                }

                // Reaching index 3 means four segments matched, so any further source segments are
                // never compared.
                if (i == 3)
                    return true;
            }

            // Reached only when the source has fewer than four segments, e.g. 192.168.001.
            return false;
        }

        /// <summary>
        /// 在访问白名单中
        /// </summary>
        /// <param name="sourceIP">要验证的IP</param>
        /// <param name="targetIPList">
        /// IP格式必需为4段，每一段都由3数字组成，不足3位用0
        /// 补足，例：192.168.1.1 可以 为 192.168.001.004，且每一段都可以使用*号表示通配符
        /// </param>
        /// <returns></returns>
        public static bool InIPList(string sourceIP, string[] targetIPList)
        {
            // A null or empty whitelist denies every address.
            if (targetIPList == null || targetIPList.Length == 0)
                return false;

            foreach (var ip in targetIPList)
            {
                // The first matching pattern wins; later patterns are not checked.
                if (InIP(sourceIP, ip))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 在访问白名单中
        /// </summary>
        /// <param name="sourceIP">要验证的IP</param>
        /// <param name="targetIPStr">
        /// IP格式必需为4段，每一段都由3数字组成，不足3位用0
        /// 补足，例：192.168.1.1 可以 为 192.168.001.004，且每一段都可以使用*号表示通配符
        /// </param>
        /// <returns></returns>
        public static bool InIPList(string sourceIP, string targetIPStr)
        {
            string[] ipArr;
            // Each line of the text is one pattern, passed on to the array overload.
            ipArr = StringHelper.SplitString(targetIPStr, "\n");

            return InIPList(sourceIP, ipArr);
        }

        /// <summary>
        /// 获取IP地址,只是能在一般的matser-slave结构下人用，
        /// 在集群负载结构的结构下的真实IP无法通过以下方法得到
        /// </summary>
        /// <returns></returns>
        private static string GetIPAddress()
        {
            string ip = string.Empty;

            // Sources are tried in order: the X-Forwarded-For header, then UserHostAddress, then
            // REMOTE_ADDR. The first non-empty value wins.
            if (string.IsNullOrEmpty(ip)
                && !string.IsNullOrEmpty(HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"]))
            {
                // The header value is kept whole, so a list such as two comma-separated addresses
                // is returned unchanged.
                ip = HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
            }

            if (string.IsNullOrEmpty(ip))
                if (!string.IsNullOrEmpty(HttpContext.Current.Request.UserHostAddress))
                {
                    ip = HttpContext.Current.Request.UserHostAddress;
                }

            if (string.IsNullOrEmpty(ip))
                if (!string.IsNullOrEmpty(HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"]))
                {
                    ip = HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
                }

            // No address at all, or the IPv6 loopback ::1, is reported as the IPv4 loopback
            // 127.0.0.1.
            if (string.IsNullOrEmpty(ip)
                || ip == "::1"
                )
            {
                ip = "127.0.0.1";
            }

            return ip;
        }

        /// <summary>
        /// 获取IP地址
        /// </summary>
        /// <returns></returns>
        private static string GetIP()
        {
            WebClient wc = new WebClient();
            // The page text is decoded with the system's default ANSI encoding rather than UTF-8.
            wc.Encoding = System.Text.Encoding.Default;

            string ipRet = wc.DownloadString("http://www.ip138.com/ip2city.asp");

            if (string.IsNullOrEmpty(ipRet))
                return string.Empty;

            // Matches a dotted IPv4 address whose four octets each lie between 0 and 255; group 1
            // spans the whole address.
            string reg = @"((?:(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d))))";
            Regex r = new Regex(reg);
            // Only the first match in the page is used. With no match the group is empty, so an
            // empty string is returned.
            return r.Match(ipRet).Groups[1].ToString();
        }
    }

    /// <summary>
    /// 获取IP地址的信息
    /// </summary>
    public class IPResult
    {
        /// <summary>
        /// 状态
        /// </summary>
        [JsonProperty("code")]
        public int Code { get; set; }

        /// <summary>
        /// IP地址信息
        /// </summary>
        [JsonProperty("data")]
        public IPData Data { get; set; }
    }

    /// <summary>
    /// IP地址的信息
    /// </summary>
    public class IPData
    {
        /// <summary>
        /// IP
        /// </summary>
        [JsonProperty("ip")]
        public string IP { get; set; }

        /// <summary>
        /// 国家
        /// </summary>
        [JsonProperty("region")]
        public string Region { get; set; }

        /// <summary>
        /// 市
        /// </summary>
        [JsonProperty("city")]
        public string City { get; set; }

        /// <summary>
        /// 区
        /// </summary>
        [JsonProperty("county")]
        public string County { get; set; }
    }
}
