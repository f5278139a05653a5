/*
 * Tests the shared HTTP client helpers against a TestListener that records what arrives and writes
 * a reply, plus the server-side DeflateJsonFormatter and SetToken, which read HttpContext.Current.
 * Each listener test sends a Parcel and then asserts on the method, body, query or header that the
 * listener recorded, and on the typed reply. The compressed tests pair a local Deflate with
 * Inflate so that both sides pass through Constant.Complement. Tests that set HttpContext.Current
 * reset it to null in finally so no other test sees a leftover request.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Security.Claims;
using System.Text;
using System.Web;
using Calleren.ClearancePlatform.Framework.HttpClients;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BRINELIO.Common.Tests.Framework
{
    /// <summary>
    /// Model sent and received by the client tests; When checks how dates are written to and read
    /// from JSON.
    /// </summary>
    public class Parcel
    {
        public string Name { get; set; }
        public int Count { get; set; }
        public DateTime When { get; set; }
    }

    public class HttpClientTests
    {
        /// <summary>
        /// Local-kind time, so the POST test has to convert it to UTC before computing the expected
        /// epoch milliseconds.
        /// </summary>
        private static readonly DateTime When = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Local);

        /// <summary>
        /// Compresses UTF-8 JSON as raw deflate and then applies Constant.Complement, so bodies
        /// match what Inflate and the formatter expect.
        /// </summary>
        private static byte[] Deflate(string json)
        {
            using (var ms = new MemoryStream())
            {
                // Disposing the DeflateStream flushes the last compressed block into ms, so
                // ToArray must come after this block ends.
                using (var ds = new DeflateStream(ms, CompressionMode.Compress))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(json);
                    ds.Write(bytes, 0, bytes.Length);
                }
                return Constant.Complement(ms.ToArray());
            }
        }

        /// <summary>
        /// Reverses Deflate by applying Constant.Complement first and then
        /// DeflateJsonFormatter.Decompress, so a body the client compressed can be read back as
        /// text.
        /// </summary>
        private static string Inflate(byte[] body)
        {
            return Encoding.UTF8.GetString(DeflateJsonFormatter.Decompress(Constant.Complement(body)));
        }

        [Fact]
        public void PostSendsTheModelAsJsonAndReadsTheJsonReply()
        {
            string seen = null;
            using (var listener = new TestListener(context =>
            {
                // Records the method and body together, for example "POST {...}", so one assertion
                // covers both.
                seen = context.Request.HttpMethod + " " + Encoding.UTF8.GetString(TestListener.ReadBody(context));
                // "POST " is five characters, so Substring(5) leaves only the JSON body.
                var parcel = JObject.Parse(seen.Substring(5));
                // Echoes the parcel with Count raised by one, so the test can tell a parsed reply
                // from the request it sent: 1 is sent and 2 comes back.
                parcel["Count"] = (int)parcel["Count"] + 1;
                TestListener.Reply(context, Encoding.UTF8.GetBytes(parcel.ToString()));
            }))
            {
                var reply = HttpClientHelper.RequestAsync<Parcel, Parcel>(listener.Url + "parcels", HttpMethod.Post,
                    new Parcel { Name = "box", Count = 1, When = When }).Result;

                // The expected body writes When as milliseconds since 1970 in UTC; the reply
                // assertion then checks that this number converts back to the same local When.
                long millis = (long)(When.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalMilliseconds;
                Assert.Equal("POST {\"Name\":\"box\",\"Count\":1,\"When\":" + millis + "}", seen);
                Assert.Equal("box", reply.Name);
                Assert.Equal(2, reply.Count);
                Assert.Equal(When, reply.When);
            }
        }

        [Fact]
        public void PutSendsTheModelAsABodyWithThePutMethod()
        {
            string seen = null;
            using (var listener = new TestListener(context =>
            {
                seen = context.Request.HttpMethod + " " + Encoding.UTF8.GetString(TestListener.ReadBody(context));
                TestListener.Reply(context, Encoding.UTF8.GetBytes("{}"));
            }))
            {
                HttpClientHelper.RequestAsync<Parcel, Parcel>(listener.Url, HttpMethod.Put, new Parcel { Name = "box" }).Wait();
                // Only the prefix is checked, because the rest of the body holds default Count and
                // When values.
                Assert.StartsWith("PUT {\"Name\":\"box\",", seen);
            }
        }

        [Fact]
        public void GetPutsTheModelIntoTheQueryString()
        {
            using (var listener = new TestListener(context =>
                TestListener.Reply(context, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { Name = context.Request.HttpMethod + " " + context.Request.Url.Query })))))
            {
                var reply = HttpClientHelper.RequestAsync<Parcel, Parcel>(listener.Url + "parcels?page=1", HttpMethod.Get,
                    new Parcel { Name = "a b", Count = 3, When = When }).Result;

                // The model's fields are appended after the existing page=1 with "&", and the
                // space in "a b" is form-encoded as "+".
                Assert.StartsWith("GET ?page=1&Name=a+b&Count=3&When=", reply.Name);
            }
        }

        [Fact]
        public void RelativeUrlsGoToTheBaseAddressWithStringsAsGiven()
        {
            using (var listener = new TestListener(context =>
                TestListener.Reply(context, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { Name = context.Request.Url.AbsolutePath + " " + context.Request.QueryString["Name"] })))))
            using (var client = new HttpClient { BaseAddress = new Uri(listener.Url) })
            {
                // The relative "parcels" resolves against BaseAddress, so the path arrives as
                // "/parcels".
                var typed = client.SendAsync<Parcel, Parcel>("parcels", HttpMethod.Get, new Parcel { Name = "a\"b\\c" }, false).Result;
                Assert.Equal("/parcels a\"b\\c", typed.Name);
                // The untyped overload takes an anonymous model and keeps the "?page=1" already in
                // the URL.
                var untyped = client.SendAsync<Parcel>("parcels?page=1", HttpMethod.Get, new { Name = "x\"y" }, false).Result;
                Assert.Equal("/parcels x\"y", untyped.Name);
            }
        }

        [Fact]
        public void CompressedPostIsDeflatedBothWays()
        {
            string seen = null;
            using (var listener = new TestListener(context =>
            {
                // Records the Use-Compression header next to the inflated body, so the test can
                // see both the flag and the decompressed JSON.
                seen = context.Request.Headers["Use-Compression"] + " " + Inflate(TestListener.ReadBody(context));
                TestListener.Reply(context, Deflate("{\"Name\":\"packed\",\"Count\":7}"));
            }))
            {
                // The trailing true asks for compression, which is why the listener must Inflate
                // the body and reply with Deflate.
                var reply = HttpClientHelper.RequestAsync<Parcel, Parcel>(listener.Url, HttpMethod.Post,
                    new Parcel { Name = "box", Count = 1, When = When }, true).Result;

                Assert.StartsWith("true {\"Name\":\"box\",\"Count\":1,", seen);
                Assert.Equal("packed", reply.Name);
                Assert.Equal(7, reply.Count);
            }
        }

        [Fact]
        public void ErrorStatusThrows()
        {
            // Sets status 500 and writes no body, to check failure handling only.
            using (var listener = new TestListener(context => context.Response.StatusCode = 500))
            {
                // Result wraps the task's failure in an AggregateException, so the
                // HttpRequestException is its InnerException.
                var ex = Assert.Throws<AggregateException>(() =>
                    HttpClientHelper.RequestAsync<Parcel>(listener.Url, HttpMethod.Get, new { id = 1 }).Result);
                Assert.IsType<HttpRequestException>(ex.InnerException);
            }
        }

        [Fact]
        public void ServerSideFormatterInflatesOnlyWhenTheRequestAsksForIt()
        {
            var formatter = new DeflateJsonFormatter();
            try
            {
                // The formatter decides from the current request's Use-Compression header whether
                // to inflate, so each read sets HttpContext.Current first.
                HttpContext.Current = FakeRequest.Context("Use-Compression", "true");
                var packed = (Parcel)formatter.ReadFromStream(typeof(Parcel), new MemoryStream(Deflate("{\"Name\":\"z\"}")), Encoding.UTF8, null);
                Assert.Equal("z", packed.Name);

                // A context with no header makes the formatter parse the stream as plain JSON.
                HttpContext.Current = FakeRequest.Context();
                var plain = (Parcel)formatter.ReadFromStream(typeof(Parcel), new MemoryStream(Encoding.UTF8.GetBytes("{\"Name\":\"p\"}")), Encoding.UTF8, null);
                Assert.Equal("p", plain.Name);
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        [Fact]
        public void ServerSideFormatterRefusesBodiesThatInflatePastTheCap()
        {
            var formatter = new DeflateJsonFormatter();
            try
            {
                HttpContext.Current = FakeRequest.Context("Use-Compression", "1");
                // A quoted string of 10485760 characters; the test expects reading it to fail with
                // InvalidDataException rather than return a value.
                byte[] body = Deflate("\"" + new string('a', 10485760) + "\"");
                Assert.Throws<InvalidDataException>(() => formatter.ReadFromStream(typeof(string), new MemoryStream(body), Encoding.UTF8, null));
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        [Fact]
        public void SetTokenForwardsTheRequestsAuthorizationAsBearer()
        {
            try
            {
                // Both a full "Bearer abc" value and a bare "abc" should come out as "Bearer abc";
                // a new client each time keeps headers from the previous pass out of the check.
                foreach (var header in new[] { "Bearer abc", "abc" })
                {
                    HttpContext.Current = FakeRequest.Context("Authorization", header);
                    var client = new HttpClient();
                    client.SetToken();
                    Assert.Equal("Bearer abc", client.DefaultRequestHeaders.Authorization.ToString());
                }

                HttpContext.Current = FakeRequest.Context();
                // A ClaimsIdentity with no authentication type is unauthenticated, and with no
                // Authorization header SetToken should leave Authorization null.
                HttpContext.Current.User = new ClaimsPrincipal(new ClaimsIdentity());
                var anonymous = new HttpClient();
                anonymous.SetToken();
                Assert.Null(anonymous.DefaultRequestHeaders.Authorization);
            }
            finally
            {
                HttpContext.Current = null;
            }
        }
    }
}
