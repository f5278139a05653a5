/*
 * Pins the ResultMessage result types and the Web API signing helpers: default messages, how
 * validation errors are collected, and which exception messages reach callers. It also covers
 * conversion to ApiResult, GetAsync's handling of exceptions and of HttpContext, the two JSON
 * settings in Constants, and the sorted-pair MD5 signature. SignedQuery adds two properties to
 * SignRequest, so the settings are tested on base and derived members and on a null value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using BRINELIO.Common.DEncrypt;
using BRINELIO.Common.WebAPISign;
using Newtonsoft.Json;
using Xunit;

namespace BRINELIO.Common.Tests.Common
{
    public class SignedQuery : SignRequest
    {
        public string Keyword { get; set; }
        /// <summary>
        /// Left null to show that null values are omitted under SignJsonSerializerSettings.
        /// </summary>
        public string Empty { get; set; }
    }

    public class ResultMessageTests
    {
        [Fact]
        public void SucceedResultCarriesTheDataAndDefaultMessage()
        {
            var result = ResultMessage<int>.SucceedResult(7);
            Assert.True(result.IsSucceed());
            Assert.Equal(ServerStatus.Succeed, result.ServerStatus);
            Assert.Equal("操作成功！", result.Message);
            Assert.Equal(7, result.Data);
        }

        [Fact]
        public void InvalidResultsListTheirErrorsAndDropBlankEntries()
        {
            var errors = new List<ValidErrors> { new ValidErrors { Field = "Name", ErrorMessages = new List<string> { "必填" } } };
            var fromList = ResultMessage<int>.InvalidResult(errors);
            Assert.Equal(StatusCode.Invalid, fromList.Status);
            // The list is kept by reference, not copied.
            Assert.Same(errors, fromList.Errors);

            var fromField = ResultMessage.InvalidResult("", "Age", "太小");
            // A blank message is replaced by the default invalid message.
            Assert.Equal("请求数据无效！", fromField.Message);
            Assert.Equal("Age", fromField.Errors.Single().Field);

            // Pairs with a blank key or value are dropped, so only A stays. When none stay, Errors
            // is null rather than an empty list.
            var fromDictionary = ResultMessage.InvalidResult("bad", new Dictionary<string, string> { { "A", "x" }, { " ", "y" }, { "B", "" } });
            Assert.Equal("A", fromDictionary.Errors.Single().Field);
            Assert.Null(ResultMessage<int>.InvalidResult("bad", new Dictionary<string, string> { { "B", " " } }).Errors);
        }

        [Fact]
        public void FailureFromAnExceptionPassesOnlyBrinelioMessagesAndLogsIt()
        {
            var own = ResultMessage.FailureResult(new BrinelioException("库存不足"));
            Assert.Equal("库存不足", own.Message);
            Assert.Equal(ServerStatus.Fail, own.ServerStatus);
            Assert.Equal(StatusCode.Fail, own.Status);

            var secret = new InvalidOperationException("connection string leaked");
            var other = ResultMessage<string>.FailureResult(secret);
            // Only BrinelioException messages reach the caller. Any other exception gets the
            // generic message and is written to the log instead, so its text is not returned.
            Assert.Equal("未知错误！", other.Message);
            Assert.Equal(ServerStatus.Fail, other.ServerStatus);
            Assert.Contains(Log.Events(), e => e.ExceptionObject == secret);
        }

        [Fact]
        public void ToApiCopiesStatusMessageErrorsAndData()
        {
            var result = ResultMessage<string>.InvalidResult("bad", "F", "E");
            result.Data = "d";
            ApiResult<string> api = result.ToApi();
            Assert.Equal(StatusCode.Invalid, api.Status);
            Assert.Equal("bad", api.Message);
            Assert.Same(result.Errors, api.Errors);
            Assert.Equal("d", api.Data);
            // ToApi with an argument supplies the data for a result that carries none of its own.
            Assert.Equal(5, ResultMessage.SucceedResult().ToApi(5).Data);
        }

        [Fact]
        public void GetAsyncTurnsAThrowingFunctionIntoAFailureAndKeepsTheRequest()
        {
            var failed = ResultMessage<int>.GetAsync(() => { throw new BrinelioException("boom"); }).Result;
            Assert.Equal(StatusCode.Fail, failed.Status);
            Assert.Equal("boom", failed.Message);

            try
            {
                // HttpContext.Current is static, so it is cleared in finally. The lambda seeing it
                // shows that GetAsync carries the current request into the function.
                HttpContext.Current = FakeRequest.Context();
                var seen = ResultMessage.GetAsync(() => HttpContext.Current != null, "有请求", "无请求").Result;
                Assert.Equal("有请求", seen.Message);
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        [Fact]
        public void JsonOfAResultKeepsNullErrorsAndData()
        {
            string json = JsonConvert.SerializeObject(ResultMessage<string>.FailureResult("x"), Constants.DefaultJsonSerializerSettings);
            // The default settings write null members instead of leaving them out.
            Assert.Contains("\"Errors\":null", json);
            Assert.Contains("\"Data\":null", json);
        }

        [Fact]
        public void SignSettingsLeaveOutSignAndNullsAndWriteDatesAsMilliseconds()
        {
            var query = new SignedQuery { Sign = "S", AppKey = "k", TimeStamp = new DateTime(1970, 1, 1, 0, 0, 1, DateTimeKind.Utc), Keyword = "w" };
            string json = JsonConvert.SerializeObject(query, Constants.SignJsonSerializerSettings);
            // Sign and the null Empty are left out, and Keyword comes before the base members.
            // TimeStamp, one second after the Unix epoch, is written as 1000 milliseconds.
            Assert.Equal("{\"Keyword\":\"w\",\"AppKey\":\"k\",\"TimeStamp\":1000}", json);
        }

        [Fact]
        public void SignIsTheMd5OfTheSortedPairs()
        {
            var dictionary = SignExtentions.ObjToDictionary(new { b = 2, a = 1, Sign = "old" });
            // Keys come back sorted and the Sign entry is dropped, so an old signature is not
            // signed again. An empty dictionary signs to an empty string.
            Assert.Equal(new[] { "a", "b" }, dictionary.Keys.ToArray());
            Assert.Equal(MD5.Encrypt("a=1&b=2"), dictionary.GetSign());
            Assert.Equal(string.Empty, new SortedDictionary<string, string>().GetSign());
        }
    }
}
