/*
 * Sends a request to another service through a fresh HttpClient per call, handing the URL, method
 * and body to the SendAsync extension and returning its typed result. Client copies the current
 * ASP.NET request's headers onto the new client, except Content-Length, Content-Type, Host and
 * Authorization. It then calls HttpClientExtentions.SetToken, sets Referrer to the current URL and
 * forces Accept to application/json. With isCompression true, a Use-Compression: true header is
 * added, which DeflateJsonFormatter.IsCompress reads on the receiving side. Outside a request, no
 * headers or Referrer are copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Collections.Specialized;
using System.Net.Security;

namespace Calleren.ClearancePlatform.Framework.HttpClients
{
    /// <summary>
    /// HttpClient帮助类。
    /// </summary>
    public static class HttpClientHelper
    {
        public static async Task<TResponse> RequestAsync<TRequest, TResponse>(string url, HttpMethod method, TRequest model, bool isCompression)
        {
            return await SendRequestAsync<TRequest, TResponse>(url, method, model, isCompression);
        }

        /// <summary>
        /// Same as the overload above with isCompression false.
        /// </summary>
        public static async Task<TResponse> RequestAsync<TRequest, TResponse>(string url, HttpMethod method, TRequest model)
        {
            return await SendRequestAsync<TRequest, TResponse>(url, method, model, false);
        }


        public static async Task<TResponse> RequestAsync<TResponse>(string url, HttpMethod method, object obj, bool isCompression)
        {
            return await SendRequestAsync<TResponse>(url, method, obj, isCompression);
        }

        public static async Task<TResponse> RequestAsync<TResponse>(string url, HttpMethod method, object obj)
        {
            return await SendRequestAsync<TResponse>(url, method, obj, false);
        }

        private static async Task<TResponse> SendRequestAsync<TRequest, TResponse>(string url, HttpMethod method, TRequest model, bool isCompression)
        {
            // Each read of Client builds a new client and handler, which are disposed once the
            // awaited send completes.
            using (var client = Client)
            {
                if (isCompression) client.DefaultRequestHeaders.Add("Use-Compression", "true");
                return await client.SendAsync<TRequest, TResponse>(GetUri(url).AbsoluteUri, method, model, isCompression);
            }
        }

        private static async Task<TResponse> SendRequestAsync<TResponse>(string url, HttpMethod method, object obj, bool isCompression)
        {
            using (var client = Client)
            {
                if (isCompression) client.DefaultRequestHeaders.Add("Use-Compression", "true");
                return await client.SendAsync<TResponse>(GetUri(url).AbsoluteUri, method, obj, isCompression);
            }
        }

        /// <summary>
        /// 设置可选参数。
        /// </summary>
        private static HttpMessageHandler HttpsMessageHandler
        {
            get
            {
                // Created anew for each client. Only gzip replies are inflated here, and the
                // certificate callback applies to this handler alone, unlike the process-wide one
                // PluginUtils sets.
                return new WebRequestHandler
                {
                    AutomaticDecompression = System.Net.DecompressionMethods.GZip,
                    ContinueTimeout = TimeSpan.FromMinutes(20),
                    ServerCertificateValidationCallback = CheckValidationResult
                };
            }
        }

        /// <summary>
        /// 设置请求头。
        /// </summary>
        private static HttpClient Client
        {
            get
            {
                HttpClient client = new HttpClient(HttpsMessageHandler);
                // Three-minute limit per request; a buffered response larger than 10485760 bytes
                // fails.
                client.Timeout = TimeSpan.FromMinutes(3);
                client.MaxResponseContentBufferSize = 10485760;    //10M

                NameValueCollection headers = HttpContext.Current != null && HttpContext.Current.Request != null ? HttpContext.Current.Request.Headers : null;
                if (headers != null && headers.Count > 0)
                {
                    var value = string.Empty;
                    foreach (var key in headers.AllKeys)
                    {
                        // Content-Length and Content-Type are content headers that
                        // DefaultRequestHeaders does not accept. Host would name this server
                        // rather than the target, and the caller's Authorization is not forwarded.
                        if (key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) { continue; }
                        if (key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { continue; }
                        if (key.Equals("Host", StringComparison.OrdinalIgnoreCase)) { continue; }
                        if (key.Equals("Authorization", StringComparison.OrdinalIgnoreCase)) { continue; }

                        value = headers[key];

                        // Matched with case-sensitive Equals, so only the exact spelling
                        // User-Agent is rewritten.
                        if (key.Equals("User-Agent")) value = GetRightUserAgent(value);
                        // Removing first replaces a header already on the client instead of adding
                        // a second value.
                        if (client.DefaultRequestHeaders.Contains(key)) client.DefaultRequestHeaders.Remove(key);
                        client.DefaultRequestHeaders.Add(key, value);
                    }
                }
                // Runs after the copy loop, so no copied header can overwrite what it sets on the
                // client.
                HttpClientExtentions.SetToken(client);
                if (HttpContext.Current != null && HttpContext.Current.Request != null && HttpContext.Current.Request.Url != null)
                    client.DefaultRequestHeaders.Referrer = HttpContext.Current.Request.Url;


                // Replaces any Accept value copied from the incoming request.
                client.DefaultRequestHeaders.Remove("Accept");
                client.DefaultRequestHeaders.Add("Accept", "application/json");
                return client;
            }
        }

        private static string GetRightUserAgent(string userAgent)
        {
            // Inserts a space after each ) that is directly followed by a non-space character, so
            // "(Windows NT 10.0)AppleWebKit" becomes "(Windows NT 10.0) AppleWebKit", a form the
            // typed User-Agent header accepts.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"\)(?<value>[^\s])");
            if (!string.IsNullOrWhiteSpace(userAgent) && regex.IsMatch(userAgent))
            {
                userAgent = regex.Replace(userAgent, (System.Text.RegularExpressions.Match m) =>
                {
                    return ") " + m.Groups["value"].Value;
                });
            }
            return userAgent;
        }

        private static Uri GetUri(string url)
        {
            // Throws UriFormatException for a relative or malformed url; the caller sends
            // AbsoluteUri, the escaped absolute form.
            return new Uri(url);
        }

        private static bool CheckValidationResult(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None;
        }
    }
}
