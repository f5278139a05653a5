/*
 * Sends JSON requests through HttpClient and reads typed JSON replies, with optional deflate
 * compression. SendAsync picks a plain or deflate formatter, builds the request with
 * GetHttpRequestMessage, and reads the reply with that same formatter. POST and PUT carry the
 * model as a body. Other methods, and anonymous-type models, put the model's non-null properties
 * into the query string instead. Inside an ASP.NET request, the outgoing request gets the incoming
 * URL as its Referrer, and SetToken copies the caller's credentials onto the client's default
 * headers.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Net.Http.Formatting;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Web.Routing;
using Calleren.ClearancePlatform.Framework.HttpClients;
using Newtonsoft.Json;

namespace System.Net.Http
{
    /// <summary>
    /// Hidden from IntelliSense. Because the class sits in the System.Net.Http namespace, its
    /// extensions are in scope wherever that namespace is imported.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class HttpClientExtentions
    {
        /// <summary>
        /// Jsons the media type formatter.
        /// </summary>
        /// <value>The media type formatter.</value>
        public static MediaTypeFormatter JsonMediaTypeFormatter
        {
            get
            {
                // A new formatter is built on every get, so no two callers share one instance; all
                // use the shared default serializer settings.
                return new JsonMediaTypeFormatter()
                {
                    SerializerSettings = Constants.DefaultJsonSerializerSettings
                };
            }
        }

        /// <summary>
        /// Deflates the json media type formatter.
        /// </summary>
        /// <value>The deflate json media type formatter.</value>
        public static MediaTypeFormatter DeflateJsonMediaTypeFormatter
        {
            get
            {
                // Chosen when isCompression is true. GetContent checks for this type to switch the
                // request body to the pre-compressed stream from GetStreamContent.
                return new DeflateJsonFormatter(true)
                {
                    SerializerSettings = Constants.DefaultJsonSerializerSettings
                };
            }
        }

        public static async Task<TResponse> SendAsync<TRequest, TResponse>(this HttpClient client,
            string url, HttpMethod method, TRequest model, bool isCompression)
        {
            // Anonymous types are detected by type name and handed to the object overload, which
            // puts every non-null property in the query string and sends no body, even for POST or
            // PUT.
            if (typeof(TRequest).Name.Contains("AnonymousType"))
                return await client.SendAsync<TResponse>(url, method, model, isCompression);

            MediaTypeFormatter formatter = JsonMediaTypeFormatter;
            if (isCompression)
                formatter = DeflateJsonMediaTypeFormatter;
            using (HttpRequestMessage requestMessage = GetHttpRequestMessage<TRequest>(url, method, model, formatter))
            {
                try
                {
                    // ResponseHeadersRead returns once the headers arrive, so ReadAsAsync streams
                    // the body rather than buffering it first; the using block keeps the response
                    // alive until that read ends.
                    using (var responseMessage =
                        await client.SendAsync(requestMessage, HttpCompletionOption.ResponseHeadersRead))
                    {
                        try
                        {
                            // A non-2xx status throws HttpRequestException here, before any body
                            // is read.
                            responseMessage.EnsureSuccessStatusCode();
                            // The reply is decoded by the same formatter that encoded the request,
                            // so a compressed call reads its reply with DeflateJsonFormatter.
                            return await responseMessage.Content.ReadAsAsync<TResponse>(
                                new[] {formatter});
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Builds the request with the non-generic GetHttpRequestMessage, so obj never becomes a
        /// body: its values go into the query string whatever the method, and the formatter only
        /// affects how the reply is read.
        /// </summary>
        public static async Task<TResponse> SendAsync<TResponse>(this HttpClient client,
            string url, HttpMethod method, object obj, bool isCompression)
        {
            MediaTypeFormatter formatter = JsonMediaTypeFormatter;
            if (isCompression)
                formatter = DeflateJsonMediaTypeFormatter;
            using (HttpRequestMessage requestMessage = GetHttpRequestMessage(url, method, obj, formatter))
            {
                try
                {
                    using (HttpResponseMessage responseMessage = await client.SendAsync(requestMessage))
                    {
                        try
                        {
                            responseMessage.EnsureSuccessStatusCode();
                            return await responseMessage.Content.ReadAsAsync<TResponse>(
                                new[] {formatter});
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Sets the request header token.
        /// </summary>
        /// <param name="client">The client.</param>
        public static void SetToken(this HttpClient client)
        {
            // The incoming request's Authorization header is preferred, so the caller's own token
            // is forwarded.
            string token = HttpContext.Current != null && HttpContext.Current.Request != null
                    ? HttpContext.Current.Request.Headers["Authorization"]
                    : null;
            // Fallback: an authenticated identity that is not Forms-based supplies the token from
            // its auth-token claim. The identity must be a ClaimsIdentity that holds that claim,
            // or the cast or .Value below throws.
            if (string.IsNullOrWhiteSpace(token)
                && HttpContext.Current != null
                && HttpContext.Current.User != null
                && HttpContext.Current.User.Identity != null
                && !"Forms".Equals(HttpContext.Current.User.Identity.AuthenticationType, StringComparison.OrdinalIgnoreCase)
                && HttpContext.Current.User.Identity.IsAuthenticated)
            {
                ClaimsIdentity claimsIdentity = (ClaimsIdentity)HttpContext.Current.User.Identity;
                token = claimsIdentity.FindFirst("http://schemas.xmlsoap.org/ws/2009/09/identity/claims/platform/brinelio/authtoken").Value;
            }
            if (!string.IsNullOrWhiteSpace(token))
            {
                string scheme = "Bearer";
                string value = string.Empty;
                // For example, "Bearer abc" gives scheme Bearer and value abc, and a bare "abc"
                // keeps the default scheme Bearer; any words after the second are dropped.
                string[] toks = token.Split(new []{' '},StringSplitOptions.RemoveEmptyEntries);
                if(toks.Length > 1)
                {
                   scheme = toks[0].Trim();
                   value = toks[1].Trim();
                }
                else if(toks.Length == 1)
                    value = toks[0].Trim();
                // Setting DefaultRequestHeaders affects every later request from this client. With
                // no usable value, any existing header is left unchanged.
                if (!string.IsNullOrWhiteSpace(value))
                    client.DefaultRequestHeaders.Authorization = new Headers.AuthenticationHeaderValue(scheme, value);
            }
        }

        /// <summary>
        /// Serializes obj to UTF-8 JSON and deflates it in memory. The compressed bytes are passed
        /// through Constant.Complement, and the returned content writes them once as
        /// application/json.
        /// </summary>
        private static PushStreamContent GetStreamContent(Object obj)
        {
            byte[] bytes;
            using (var ms = new MemoryStream())
            {
                bytes =
                    Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj,
                        Constants.DefaultJsonSerializerSettings));
                // The deflate stream must be disposed before ms.ToArray so that its final block is
                // flushed into ms; reading ms any earlier would give truncated data.
                using (var ds = new DeflateStream(ms, CompressionMode.Compress))
                {
                    ds.Write(bytes, 0, bytes.Length);
                }
                bytes = Constant.Complement(ms.ToArray());
            }
            PushStreamContent streamContent = new PushStreamContent((stream, content, context) =>
                {
                    stream.Write(bytes, 0, bytes.Length);
                    // Closing the output stream tells PushStreamContent that the body is complete;
                    // without it the request would not finish.
                    stream.Close();
                },
                "application/json");
            return streamContent;
        }

        private static HttpContent GetContent(object obj, MediaTypeFormatter formatter)
        {
            HttpContent content = null;
            if (obj == null)
                return content;

            if (formatter is DeflateJsonFormatter)
                content = GetStreamContent(obj);
            else
                content = new ObjectContent(obj.GetType(), obj, formatter);

            return content;
        }

        /// <summary>
        /// The caller has already ruled out a null model. ObjectContent&lt;TRequest&gt; serializes
        /// by the declared type TRequest, not the runtime type.
        /// </summary>
        private static HttpContent GetContent<TRequest>(TRequest obj, MediaTypeFormatter formatter)
        {
            HttpContent content = null;
            if (formatter is DeflateJsonFormatter)
                content = GetStreamContent(obj);
            else
                content = new ObjectContent<TRequest>(obj, formatter);
            return content;
        }

        /// <summary>
        /// Puts obj only into the query string, never into a body. obj may be a string-keyed
        /// dictionary, used as is, or any object whose public properties are read through
        /// RouteValueDictionary.
        /// </summary>
        private static HttpRequestMessage GetHttpRequestMessage(string url, HttpMethod method, Object obj,
            MediaTypeFormatter formatter)
        {
            HttpRequestMessage httpRequestMessage = null;
            Uri requestUrl = CreateUri(url);
            if (obj != null)
            {
                StringBuilder builder = new StringBuilder();
                IDictionary<string, Object> dictionary = null;
                if (!(obj is IDictionary<string, Object>))
                    dictionary = new RouteValueDictionary(obj);
                else
                    dictionary = (IDictionary<string, Object>) obj;
                foreach (KeyValuePair<string, Object> kvp in dictionary)
                {
                    // Null values are left out. Strings are sent as they are; other values are
                    // JSON-serialized and stripped of surrounding quotes, so 5 is sent as 5.
                    if (kvp.Value != null)
                        builder.AppendFormat("&{0}={1}", HttpUtility.UrlEncode(kvp.Key),
                            HttpUtility.UrlEncode(kvp.Value as string ?? JsonConvert.SerializeObject(kvp.Value).Trim('"')));
                }
                // The URL is checked only after the values are built, so a blank url throws here
                // only when obj is non-null.
                if (requestUrl == null)
                    throw new ArgumentException("该参数不是有效的 URL 地址。", "url");
                // The join trims '?' from both ends of the URL, uses '&' if the URL already has a
                // query, and trims the builder's leading '&'. For example, "api/items?x=1" with
                // {id = 5, name = "a b"} gives "api/items?x=1&id=5&name=a+b". With no non-null
                // values the URL ends in a bare '?' or '&'.
                requestUrl = CreateUri(requestUrl.OriginalString.Trim('?') +
                                       (requestUrl.OriginalString.Trim('?').Contains("?") ? "&" : "?") +
                                       builder.ToString().Trim(new[] {'?', '&'}));
            }
            httpRequestMessage = new HttpRequestMessage(method, requestUrl);
            // Inside an ASP.NET request, the incoming page's URL is sent as the Referrer.
            if (HttpContext.Current != null && HttpContext.Current.Request != null &&
                HttpContext.Current.Request.Url != null)
                httpRequestMessage.Headers.Referrer = HttpContext.Current.Request.Url;
            return httpRequestMessage;
        }

        /// <summary>
        /// Used by the generic SendAsync. POST and PUT need a valid url even when the model is
        /// null. Every other method gets the model's non-null properties in the query string,
        /// joined as in the non-generic overload.
        /// </summary>
        public static HttpRequestMessage GetHttpRequestMessage<TRequest>(string url, HttpMethod method,
            TRequest model, MediaTypeFormatter formatter)
        {
            HttpRequestMessage httpRequestMessage = null;
            // POST and PUT both send the model as a body, with the method the caller asked for.
            if (method.Equals(HttpMethod.Post) || method.Equals(HttpMethod.Put))
            {
                Uri requestUrl = CreateUri(url);
                if (requestUrl == null)
                    throw new ArgumentException("该参数不是有效的 URL 地址。", "url");
                if (model != null)
                {
                    httpRequestMessage = new HttpRequestMessage(method, requestUrl)
                    {
                        Content = GetContent<TRequest>(model, formatter),
                    };
                }
                else
                {
                    httpRequestMessage = new HttpRequestMessage(method, requestUrl);
                }
            }
            else
            {
                Uri requestUrl = CreateUri(url);
                if (model != null)
                {
                    StringBuilder builder = new StringBuilder();
                    foreach (KeyValuePair<string, Object> kvp in new RouteValueDictionary(model))
                    {
                        if (kvp.Value != null)
                            builder.AppendFormat("&{0}={1}", HttpUtility.UrlEncode(kvp.Key),
                                HttpUtility.UrlEncode(kvp.Value as string ?? JsonConvert.SerializeObject(kvp.Value).Trim('"')));
                    }
                    if (requestUrl == null)
                        throw new ArgumentException("该参数不是有效的 URL 地址。", "url");
                    requestUrl = CreateUri(requestUrl.OriginalString.Trim('?') +
                                           (requestUrl.OriginalString.Trim('?').Contains("?") ? "&" : "?") +
                                           builder.ToString().Trim(new[] {'?', '&'}));
                }
                httpRequestMessage = new HttpRequestMessage(method, requestUrl);
            }
            if (HttpContext.Current != null && HttpContext.Current.Request != null &&
                HttpContext.Current.Request.Url != null)
                httpRequestMessage.Headers.Referrer = HttpContext.Current.Request.Url;
            return httpRequestMessage;
        }

        /// <summary>
        /// Blank input gives null, which callers turn into an ArgumentException. RelativeOrAbsolute
        /// accepts relative paths, which HttpClient resolves against its BaseAddress, and malformed
        /// text throws UriFormatException.
        /// </summary>
        private static Uri CreateUri(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
                return null;

            return new Uri(uri, UriKind.RelativeOrAbsolute);
        }

        private static Uri CreateUri(string uri, string relativeUri)
        {
            return new Uri(CreateUri(uri), relativeUri);
        }
    }
}
