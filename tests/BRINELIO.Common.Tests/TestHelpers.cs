/*
 * Shared test support, made of a fake ASP.NET request that gives HttpContext a set of headers and
 * a module initializer that restores App.config reading once System.Web has started. It also holds
 * a stub server and a raw HTTP listener on fixed local ports, an HtmlHelper built over a throwaway
 * view context, and access to logged events. The assembly attribute runs the tests one after
 * another, so tests that share the fixed ports, the stub server and the log appender do not
 * overlap.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using Calleren.ClearancePlatform.Framework.BellatroApi;
using log4net.Appender;
using log4net.Core;
using ServiceStub;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The C# compiler recognizes this attribute by its full name, so declaring it here lets
    /// KeepClientConfig run when the test assembly loads.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace BRINELIO.Common.Tests
{
    /// <summary>
    /// An ASP.NET request for HttpContext.Current, carrying the given headers.
    /// </summary>
    public class FakeRequest : SimpleWorkerRequest
    {
        /// <summary>
        /// Context fills this with header names compared without regard to case.
        /// </summary>
        private readonly Dictionary<string, string> _headers;

        /// <summary>
        /// The application path is /, the physical path is the temp folder, the page is
        /// default.aspx with no query, and the output is thrown away into TextWriter.Null.
        /// </summary>
        public FakeRequest(Dictionary<string, string> headers) : base("/", Path.GetTempPath(), "default.aspx", "", TextWriter.Null)
        {
            _headers = headers;
        }

        public static HttpContext Context(params string[] headerPairs)
        {
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // The arguments are name and value pairs: an odd count throws on the missing value,
            // and a repeated name keeps its last value.
            for (int i = 0; i < headerPairs.Length; i += 2) headers[headerPairs[i]] = headerPairs[i + 1];
            return new HttpContext(new FakeRequest(headers));
        }

        /// <summary>
        /// Mono's System.Web switches ConfigurationManager to web.config reading when HttpRuntime
        /// starts; this starts it once, as the test assembly loads, and puts App.config back.
        /// </summary>
        [ModuleInitializer]
        internal static void KeepClientConfig()
        {
            // Running the static constructor of HttpRuntime now means the switch it causes has
            // already happened when the field is checked below.
            RuntimeHelpers.RunClassConstructor(typeof(HttpRuntime).TypeHandle);
            // The private configSystem field is reached by reflection, and it is replaced with a
            // new client configuration system, made through its non-public constructor, only when
            // another type has taken its place.
            var field = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            var clientType = typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem");
            if (field.GetValue(null).GetType() != clientType) field.SetValue(null, Activator.CreateInstance(clientType, true));
        }

        public override string GetKnownRequestHeader(int index)
        {
            string value;
            // Known headers are asked for by index, so the index is turned back into its name for
            // the lookup.
            return _headers.TryGetValue(GetKnownRequestHeaderName(index), out value) ? value : null;
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            // Each header whose name has no known index is returned as a name and value pair.
            return _headers.Where(h => GetKnownRequestHeaderIndex(h.Key) < 0).Select(h => new[] { h.Key, h.Value }).ToArray();
        }
    }

    /// <summary>
    /// The stand-in server of stubs/ServiceStub on the port the App.config settings name.
    /// </summary>
    public static class Stand
    {
        public const string Url = "http://127.0.0.1:18765/";
        /// <summary>
        /// The server is started with PluginUtils.AppSecret when this class is first used, and
        /// Ensure exists to trigger that.
        /// </summary>
        private static readonly StubServer Server = StubServer.Start(18765, PluginUtils.AppSecret);

        public static void Ensure()
        {
            Assert.NotNull(Server);
        }
    }

    /// <summary>
    /// A small HTTP listener on 127.0.0.1 playing the caller's own JSON service.
    /// </summary>
    public sealed class TestListener : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public TestListener(Action<HttpListenerContext> handle)
        {
            // The port is fixed, so only one such listener can be open at a time.
            Url = "http://127.0.0.1:18766/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            new Thread(() =>
            {
                // Any exception ends the loop silently; this includes the one GetContext throws
                // once Dispose closes the listener, and one thrown by handle also stops all
                // further serving.
                try
                {
                    while (true)
                    {
                        var context = _listener.GetContext();
                        handle(context);
                        // Requests are served one at a time, and closing the response after handle
                        // returns sends it.
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
        }

        public string Url { get; private set; }

        public static byte[] ReadBody(HttpListenerContext context)
        {
            using (var ms = new MemoryStream())
            {
                // The whole request body is read into memory.
                context.Request.InputStream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        public static void Reply(HttpListenerContext context, byte[] body)
        {
            context.Response.ContentType = "application/json; charset=utf-8";
            // The length is set before the body is written, because the headers go out before the
            // first byte.
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
        }

        public void Dispose()
        {
            // Closing makes the blocked GetContext throw, which ends the serving thread.
            _listener.Close();
        }
    }

    /// <summary>
    /// An empty controller, needed only to build a ControllerContext.
    /// </summary>
    public class TestController : Controller
    {
    }

    public static class Views
    {
        /// <summary>
        /// An HtmlHelper over a view context whose ViewData holds the model.
        /// </summary>
        public static HtmlHelper<TModel> Html<TModel>(TModel model)
        {
            var viewData = new ViewDataDictionary<TModel>(model);
            // The context is backed by a FakeRequest with no headers.
            var httpContext = new HttpContextWrapper(FakeRequest.Context());
            var controllerContext = new ControllerContext(httpContext, new RouteData(), new TestController());
            var viewContext = new ViewContext(controllerContext, new WebFormView(controllerContext, "~/v.aspx"), viewData, new TempDataDictionary(), TextWriter.Null);
            // The view page shares the same ViewData, so the helper and the page see one model.
            return new HtmlHelper<TModel>(viewContext, new ViewPage { ViewData = viewData });
        }
    }

    public static class Log
    {
        /// <summary>
        /// The events the test App.config's MemoryAppender has kept.
        /// </summary>
        public static LoggingEvent[] Events()
        {
            // Single throws unless App.config sets up exactly one MemoryAppender, and GetEvents
            // returns the kept events without clearing them.
            var appender = log4net.LogManager.GetRepository().GetAppenders().OfType<MemoryAppender>().Single();
            return appender.GetEvents();
        }
    }
}
