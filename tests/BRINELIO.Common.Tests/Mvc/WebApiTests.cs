/*
 * Runs Web API controllers through an in-memory HttpServer to check the result filters and
 * helpers. The filters covered are ModelValidFilter, which answers invalid input, and
 * UnHandleException, which turns exceptions into failure results. The tests also cover ModelState
 * error listing, error responses, the claim readers on ApiController and the HTML page of the pay
 * provider. FormsController and DemoPayProvider are small subjects the calls go through, and Call
 * builds a fresh configuration for each request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Web.Http;
using System.Web.Http.ModelBinding;
using BRINELIO.Common.Mvc.Pay;
using BRINELIO.Common.Mvc.Providers;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BRINELIO.Common.Tests.Mvc
{
    public class SaveForm
    {
        [Required(ErrorMessage = "名称必填")]
        public string Name { get; set; }
    }

    public class FormsController : ApiController
    {
        /// <summary>
        /// When binding leaves the model invalid, the filter answers with a result of Status
        /// Invalid and an Errors list, not the saved message.
        /// </summary>
        [HttpPost]
        [ModelValidFilter]
        public ApiResult Save(SaveForm form)
        {
            // ToApi wraps the result as an ApiResult whose Status and Message are read back from
            // the JSON.
            return ResultMessage.SucceedResult("saved " + form.Name).ToApi();
        }

        /// <summary>
        /// The filter turns a thrown exception into a result with ServerStatus Fail, still answered
        /// with HTTP 200.
        /// </summary>
        [HttpGet]
        [UnHandleException]
        public ApiResult Fail(bool own)
        {
            // A BrinelioException keeps its own message in the result; the other exception is
            // reported with a fixed unknown-error message instead of its text.
            if (own) throw new BrinelioException("库存不足");
            throw new InvalidOperationException("secret detail");
        }
    }

    public class DemoPayProvider : BasePayProvider
    {
        protected override string PayForm(PayInfo payInfo)
        {
            // BindInputs writes one hidden input per entry, in the dictionary's order, and
            // HTML-encodes the values; GetHtml then places this form inside a full UTF-8 page.
            return "<form action=\"/pay\">" + BindInputs(new Dictionary<string, string> { { "orderNo", payInfo.OrderNo }, { "body", payInfo.Body } }) + "</form>";
        }
    }

    public class WebApiTests
    {
        /// <summary>
        /// Each call builds its own configuration and route, so no state carries between calls; the
        /// request is answered in memory, and the response must be 200 whatever result it carries.
        /// </summary>
        private static JObject Call(HttpMethod method, string path, string json = null)
        {
            var config = new HttpConfiguration();
            config.Routes.MapHttpRoute("api", "api/{controller}/{action}");
            using (var client = new HttpClient(new HttpServer(config)))
            {
                var request = new HttpRequestMessage(method, "http://localhost/api/" + path);
                if (json != null) request.Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
                // .Result blocks until the in-memory server answers.
                HttpResponseMessage response = client.SendAsync(request).Result;
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                return JObject.Parse(response.Content.ReadAsStringAsync().Result);
            }
        }

        [Fact]
        public void ModelValidFilterAnswersInvalidModelsAndLetsValidOnesThrough()
        {
            // An empty JSON object leaves Name null, so Required fails, and the field key is
            // prefixed with the parameter name form.
            JObject invalid = Call(HttpMethod.Post, "forms/save", "{}");
            Assert.Equal((int)StatusCode.Invalid, (int)invalid["Status"]);
            Assert.Equal("form.Name", (string)invalid["Errors"][0]["Field"]);
            Assert.Equal("名称必填", (string)invalid["Errors"][0]["ErrorMessages"][0]);

            JObject valid = Call(HttpMethod.Post, "forms/save", "{\"Name\":\"a\"}");
            Assert.Equal((int)StatusCode.Succeed, (int)valid["Status"]);
            Assert.Equal("saved a", (string)valid["Message"]);
        }

        [Fact]
        public void UnHandleExceptionAnswersAFailureResult()
        {
            // With own=false, an InvalidOperationException is thrown, and its text does not reach
            // the reply.
            JObject hidden = Call(HttpMethod.Get, "forms/fail?own=false");
            Assert.Equal("未知错误！", (string)hidden["Message"]);
            Assert.Equal((int)ServerStatus.Fail, (int)hidden["ServerStatus"]);
            Assert.Equal("库存不足", (string)Call(HttpMethod.Get, "forms/fail?own=true")["Message"]);
        }

        [Fact]
        public void GetErrorsListsOnlyFieldsWithErrors()
        {
            var modelState = new ModelStateDictionary();
            // An empty state gives null, not an empty list.
            Assert.Null(modelState.GetErrors());
            modelState.AddModelError("a", "bad");
            // Field b has a value but no error, so it is left out.
            modelState.SetModelValue("b", new System.Web.Http.ValueProviders.ValueProviderResult("x", "x", null));
            var errors = modelState.GetErrors();
            Assert.Equal("a", Assert.Single(errors).Field);
            Assert.Equal(new[] { "bad" }, errors[0].ErrorMessages);
        }

        [Fact]
        public void CreateErrorResponseWorksWithAndWithoutAConfiguration()
        {
            // Without a configuration on the request, the status and the ResultMessage content
            // still come through.
            var bare = new HttpRequestMessage().CreateErrorResponse(HttpStatusCode.BadRequest, ResultMessage.FailureResult("x"));
            Assert.Equal(HttpStatusCode.BadRequest, bare.StatusCode);
            Assert.Equal("x", ((ResultMessage)((ObjectContent)bare.Content).Value).Message);

            var request = new HttpRequestMessage();
            request.SetConfiguration(new HttpConfiguration());
            // With a configuration, any value, here the number 5, is carried as the content.
            var configured = request.CreateErrorResponse(HttpStatusCode.OK, 5);
            Assert.Equal(5, ((ObjectContent)configured.Content).Value);
        }

        [Fact]
        public void TokenHelperReadsTheUsersClaims()
        {
            // The user id, source and identity are read from string claims as integers, and the
            // other readers return the claim text.
            var local = new ClaimsIdentity(new[]
            {
                new Claim(ClaimTypes.NameIdentifier, "12"), new Claim(ClaimTypes.Name, "tom"),
                new Claim("urn:Subvert:StudentName", "Tom Lee"), new Claim("urn:Subvert:PhotoStr", "/p.png"),
                new Claim("urn:Subvert:UserSouce", "2"), new Claim("urn:Subvert:UserIdentity", "3")
            }, "Bearer");
            var controller = new FormsController { User = new ClaimsPrincipal(local) };
            Assert.Equal(12, controller.GetUserId());
            Assert.Equal("tom", controller.GetUserName());
            Assert.Equal("Tom Lee", controller.GetStudentName());
            Assert.Equal("/p.png", controller.GetUserHeadImage());
            Assert.Equal(2, controller.GetUserSource());
            Assert.Equal(3, controller.GetUserIdentity());

            // Claims whose issuer is sso, not the default, are still read.
            var outside = new ClaimsIdentity(new[] { new Claim(ClaimTypes.NameIdentifier, "34", null, "sso"), new Claim(ClaimTypes.Name, "ann", null, "sso") }, "Bearer");
            var other = new FormsController { User = new ClaimsPrincipal(outside) };
            Assert.Equal(34, other.GetUserId());
            Assert.Equal("ann", other.GetUserName());
        }

        [Fact]
        public void PayProviderWrapsTheCallersFormInAPage()
        {
            // The quote in the body comes out as &quot; inside the value attribute.
            string html = new DemoPayProvider().GetHtml(new PayInfo { OrderNo = "N1", Body = "a\"b" });
            Assert.Equal("<!DOCTYPE html><html><head><meta charset=\"utf-8\" /></head><body><form action=\"/pay\">"
                + "<input name=\"orderNo\" type=\"hidden\" value=\"N1\" /><input name=\"body\" type=\"hidden\" value=\"a&quot;b\" /></form></body></html>", html);
        }
    }
}
