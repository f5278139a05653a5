/*
 * Adds a CreateErrorResponse overload that puts any result object into a response with the chosen
 * status code. The result is wrapped in a function so the private overload can share one path that
 * resolves the request's configuration before creating the response.
 */
namespace System.Net.Http
{
    using System;
    using System.ComponentModel;
    using System.Net;
    using System.Net.Http.Headers;
    using System.Web.Http;
    using System.Web.Http.ModelBinding;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class HttpRequestMessageExtentions
    {
        public static HttpResponseMessage CreateErrorResponse<TResult>(this HttpRequestMessage request, HttpStatusCode statusCode, TResult result)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            // The error-detail flag is ignored; the same result is returned either way.
            Func<bool, TResult> resultFunc = (bool includeErrorDetail) => result;
            return CreateErrorResponse<TResult>(request, statusCode, resultFunc);
        }
 
        private static HttpResponseMessage CreateErrorResponse<TResult>(this HttpRequestMessage request, HttpStatusCode statusCode, Func<bool, TResult> resultCreator)
        {
            HttpConfiguration config = request.GetConfiguration();
            TResult result = resultCreator.Invoke(request.ShouldIncludeErrorDetail());
            // Without a configuration on the request, a temporary default configuration supplies
            // the formatters and is disposed once the response is created.
            if (config == null)
            {
                using (HttpConfiguration tempConfig = new HttpConfiguration())
                {
                    return request.CreateResponse<TResult>(statusCode, result, tempConfig);
                }
            }
            else
            {
                return request.CreateResponse<TResult>(statusCode, result, config);
            }
        }
    }
}
