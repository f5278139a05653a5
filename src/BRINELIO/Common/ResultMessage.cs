/*
 * Builds the uniform result objects returned to callers: a server status, an operation status, a
 * message, optional validation errors and, in the generic form, a data payload. Static factories
 * set ServerStatus and Status together and replace a blank message with a default text.
 * ServerStatus stays Succeed for handled outcomes and becomes Fail only when a result is built
 * from an exception. The GetAsync helpers run a delegate on a task, carry the request's
 * HttpContext over to it, and turn its return value or exception into one of these results. ToApi
 * copies the status, message and errors into an ApiResult.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Web;
using System.Xml.Serialization;

namespace BRINELIO.Common
{
    /// <summary>
    ///      操作结果的消息模型，在前后端分离开发过程中，
    ///   我们需要给前端返回一个 bool 值或是一段将要显示的文字提示，用来告知前端刚刚请求的操作执行过程中的成功还是失败。
    ///      前端得到这两个值之后，就可以展开接下来的处理（调用后台获取数据，根据成功或失败条件渲染不同的界面，显示提示信息等）了。
    ///      我们模型为“参数 + 结果”的这种形式，总共分为两个子类 ResultMessage 和 ResultMessage&lt;TData&gt; ，分别对应带数据和不带数据的结果。
    /// </summary>
    [DataContract(Name = "Result")]
    [XmlRoot("Result")]
    [Serializable()]
    [JsonObject]
    public class ResultMessage
    {
        /// <summary>
        /// Shown in place of the message of any exception that is not a BrinelioException, so
        /// internal error text never reaches callers.
        /// </summary>
        internal const string DefaultExceptionMessage = "未知错误！";
        /// <summary>
        /// Every non-generic factory starts from this constructor and then sets fields in its
        /// object initializer, so any field a factory leaves out keeps the value given here.
        /// </summary>
        public ResultMessage()
        {
            // A new instance is a failure until a factory method sets otherwise; ServerStatus is
            // not set and keeps its enum default.
            Status = StatusCode.Fail;
            Message = "操作失败！";
            // Errors starts as null rather than an empty list; because the property opts into
            // including nulls, Json.NET output still carries an explicit null Errors member.
            Errors = null;
            // Url has no such opt-in, so with the shared settings in ObjectExtensions a null Url
            // is left out of SerializeJson output.
            Url = null;
        }

        /// <summary>
        /// 返回服务器状态
        /// </summary>
        [DisplayName("返回服务器状态")]
        [DataMember(Order = 0)]
        public ServerStatus ServerStatus { get; set; }
        /// <summary>
        /// 返回操作状态
        /// </summary>
        [DisplayName("返回操作状态")]
        [DataMember(Order = 1)]
        public StatusCode Status { get; set; }
        /// <summary>
        /// 操作消息
        /// </summary>
        [DisplayName("操作消息")]
        [DataMember(Order = 2)]
        public string Message { get; set; }

        /// <summary>
        /// 未通过验证的错误消息列表
        /// </summary>
        [DisplayName("未通过验证的错误消息列表")]
        [DataMember(Order = 3)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public IList<ValidErrors> Errors { get; set; }

        /// <summary>
        /// Not marked as a DataMember, so DataContract serializers leave it out while Json.NET and
        /// XmlSerializer still write it.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Only StatusCode.Succeed counts, so a Confirm, ExistData or Nonexistence result returns
        /// false here even though its ServerStatus is Succeed.
        /// </summary>
        public bool IsSucceed()
        {
            return Status.Equals(StatusCode.Succeed);
        }

        public static ResultMessage SucceedResult(string message)
        {
            // A null, empty or whitespace message is replaced, so SucceedResult("  ") gives the
            // default success text.
            if (string.IsNullOrWhiteSpace(message)) message = "操作成功！";
            return new ResultMessage()
            {
                ServerStatus = BRINELIO.Common.ServerStatus.Succeed,
                Status = StatusCode.Succeed,
                Message = message
            };
        }
        /// <summary>
        /// Passes an empty string, which the overload above turns into the default success text.
        /// </summary>
        public static ResultMessage SucceedResult()
        {
            return SucceedResult(string.Empty);
        }

        /// <summary>
        /// Data is stored as given, including null, so a success can carry no payload; the GetAsync
        /// overload that takes messages is the one place where null data turns into a failure.
        /// </summary>
        public static ResultMessage<TData> SucceedResult<TData>(string message, TData data)
        {
            if (string.IsNullOrWhiteSpace(message)) message = "操作成功！";
            return new ResultMessage<TData>()
            {
                ServerStatus = BRINELIO.Common.ServerStatus.Succeed,
                Status = StatusCode.Succeed,
                Message = message,
                Data = data
            };
        }
        public static ResultMessage<TData> SucceedResult<TData>(TData data)
        {
            // Forwards an empty message, so the default success text is used.
            return SucceedResult<TData>(string.Empty, data);
        }


        /// <summary>
        /// Both statuses are set to Confirm, and a blank message falls back to the same default
        /// text that success results use.
        /// </summary>
        public static ResultMessage ConfirmResult(string message)
        {
            if (string.IsNullOrWhiteSpace(message)) message = "操作成功！";
            return new ResultMessage()
            {
                ServerStatus = BRINELIO.Common.ServerStatus.Confirm,
                Status = StatusCode.Confirm,
                Message = message
            };
        }
        /// <summary>
        /// Passes an empty string, giving the default text.
        /// </summary>
        public static ResultMessage ConfirmResult()
        {
            return ConfirmResult(string.Empty);
        }

        /// <summary>
        /// Same as the non-generic ConfirmResult but also carries the payload, which may be null.
        /// </summary>
        public static ResultMessage<TData> ConfirmResult<TData>(string message, TData data)
        {
            if (string.IsNullOrWhiteSpace(message)) message = "操作成功！";
            return new ResultMessage<TData>()
            {
                ServerStatus = BRINELIO.Common.ServerStatus.Confirm,
                Status = StatusCode.Confirm,
                Message = message,
                Data = data
            };
        }
        public static ResultMessage<TData> ConfirmResult<TData>(TData data)
        {
            return ConfirmResult<TData>(string.Empty, data);
        }

        /// <summary>
        /// ServerStatus stays Succeed because the server handled the request; only Status reports
        /// the refusal. Most factories here follow this rule, and only the exception overloads set
        /// ServerStatus to Fail.
        /// </summary>
        public static ResultMessage UnauthorizedResult(string message)
        {
            if (string.IsNullOrWhiteSpace(message)) message = "未授权，已为此请求被拒绝。";
            return new ResultMessage()
            {
                ServerStatus = BRINELIO.Common.ServerStatus.Succeed,
                Status = StatusCode.Unauthorized,
                Message = message
            };
        }

        /// <summary>
        /// Data is set to default(TData), which is null for reference types and the zero value for
        /// value types.
        /// </summary>
        public static ResultMessage<TData> UnauthorizedResult<TData>(string message)
        {
            if (string.IsNullOrWhiteSpace(message)) message = "未授权，已为此请求被拒绝。";
            return new ResultMessage<TData>()
            {
                ServerStatus = BRINELIO.Common.ServerStatus.Succeed,
                Status = StatusCode.Unauthorized,
                Message = message,
                Data = default(TData)
            };
        }

        /// <summary>
        /// Passes an empty string, so the default unauthorized text is used.
        /// </summary>
        public static ResultMessage UnauthorizedResult()
        {
            return UnauthorizedResult(string.Empty);
        }

        /// <summary>
        /// The supplied data is kept alongside the ExistData status, and a blank message gets the
        /// default ExistData text.
        /// </summary>
        public static ResultMessage<TData> ExistDataResult<TData>(string message, TData data)
        {
            if (string.IsNullOrWhiteSpace(message)) message = "数据已存在";
            return new ResultMessage<TData>()
            {
                ServerStatus = BRINELIO.Common.ServerStatus.Succeed,
                Status = StatusCode.ExistData,
                Message = message,
                Data = data
            };
        }
        public static ResultMessage ExistDataResult(string message)
        {
            if (string.IsNullOrWhiteSpace(message)) message = "数据已存在";
            return new ResultMessage()
            {
                ServerStatus = BRINELIO.Common.ServerStatus.Succeed,
                Status = StatusCode.ExistData,
                Message = message
            };
        }

        /// <summary>
        /// Data is kept as given alongside the Nonexistence status.
        /// </summary>
        public static ResultMessage<TData> NonexistenceResult<TData>(string message, TData data)
        {
            // The default text means "data deleted" although the status is Nonexistence.
            if (string.IsNullOrWhiteSpace(message)) message = "数据已删除";
            return new ResultMessage<TData>()
            {
                ServerStatus = BRINELIO.Common.ServerStatus.Succeed,
                Status = StatusCode.Nonexistence,
                Message = message,
                Data = data
            };
        }
        public static ResultMessage NonexistenceResult(string message)
        {
            if (string.IsNullOrWhiteSpace(message)) message = "数据已删除";
            return new ResultMessage()
            {
                ServerStatus = BRINELIO.Common.ServerStatus.Succeed,
                Status = StatusCode.Nonexistence,
                Message = message
            };
        }

        /// <summary>
        /// Passes an empty string, which the string overload turns into the default ExistData text.
        /// </summary>
        public static ResultMessage ExistDataResult()
        {
            return ExistDataResult(string.Empty);
        }

        /// <summary>
        /// Forwards an empty message, so the default unauthorized text is used and Data is
        /// default(TData).
        /// </summary>
        public static ResultMessage<TData> UnauthorizedResult<TData>()
        {
            return UnauthorizedResult<TData>(string.Empty);
        }

        /// <summary>
        /// A plain failure keeps ServerStatus Succeed; the Exception overloads build their result
        /// through this method and then overwrite ServerStatus with Fail.
        /// </summary>
        public static ResultMessage FailureResult(string message)
        {
            if (string.IsNullOrWhiteSpace(message)) message = "操作失败！";
            return new ResultMessage()
            {
                ServerStatus = BRINELIO.Common.ServerStatus.Succeed,
                Status = StatusCode.Fail,
                Message = message
            };
        }

        public static ResultMessage<TData> FailureResult<TData>(string message)
        {
            // Forwards default(TData) as the data, so the blank-message check lives only in the
            // two-argument overload.
            return FailureResult<TData>(message, default(TData));
        }

        public static ResultMessage<TData> FailureResult<TData>(string message, TData data)
        {
            if (string.IsNullOrWhiteSpace(message)) message = "操作失败！";
            return new ResultMessage<TData>()
            {
                ServerStatus = BRINELIO.Common.ServerStatus.Succeed,
                Status = StatusCode.Fail,
                Message = message,
                Data = data
            };
        }

        /// <summary>
        /// Passes an empty string, giving the default failure text.
        /// </summary>
        public static ResultMessage FailureResult()
        {
            return FailureResult(string.Empty);
        }

        /// <summary>
        /// Passes an empty string, giving the default failure text and default(TData) data.
        /// </summary>
        public static ResultMessage<TData> FailureResult<TData>()
        {
            return FailureResult<TData>(string.Empty);
        }

        /// <summary>
        /// Logs first, then passes on only the text of a BrinelioException; ServerStatus Fail marks
        /// an unexpected error, unlike a plain FailureResult.
        /// </summary>
        public static ResultMessage FailureResult(Exception exception)
        {
            // Logging happens before the message is chosen, so every exception given here is
            // handed to the logger whether or not its text is shown.
            Logger.LogException(exception);
            string message = string.Empty;
            // Only a BrinelioException or a subclass passes this check; a null exception fails it
            // and gets the default message.
            if (exception is BrinelioException)
            {
                message = exception.Message;
            }
            else
            {
                message = DefaultExceptionMessage;
            }
            // Building through FailureResult means a BrinelioException with a blank message still
            // ends up with the generic failure text.
            var result = FailureResult(message);
            result.ServerStatus = BRINELIO.Common.ServerStatus.Fail;
            return result;
        }

        public static ResultMessage<TData> FailureResult<TData>(Exception exception)
        {
            // Same steps as the non-generic overload; Data ends up default(TData) through
            // FailureResult<TData>(message).
            Logger.LogException(exception);
            string message = string.Empty;
            if (exception is BrinelioException)
            {
                message = exception.Message;
            }
            else
            {
                message = DefaultExceptionMessage;
            }
            var result = FailureResult<TData>(message);
            result.ServerStatus = BRINELIO.Common.ServerStatus.Fail;
            return result;
        }

        public static ResultMessage<TData> FailureResult<TData>(Exception exception, TData data)
        {
            // Same steps again, but the caller's data is kept even though the result reports an
            // unexpected error.
            Logger.LogException(exception);
            string message = string.Empty;
            if (exception is BrinelioException)
            {
                message = exception.Message;
            }
            else
            {
                message = DefaultExceptionMessage;
            }
            var result = FailureResult<TData>(message, data);
            result.ServerStatus = BRINELIO.Common.ServerStatus.Fail;
            return result;
        }

        /// <summary>
        /// Uses the generic Fail status, so a caller can tell this from other failures only by the
        /// message.
        /// </summary>
        public static ResultMessage UnSignResult(string message)
        {
            // A blank message gets the signature-rejected default text.
            if (string.IsNullOrWhiteSpace(message)) message = "签名无效，此请求已被拒绝！";
            return new ResultMessage()
            {
                ServerStatus = BRINELIO.Common.ServerStatus.Succeed,
                Status = StatusCode.Fail,
                Message = message
            };

        }

        /// <summary>
        /// The list is stored exactly as passed, so a null or empty list stays as it is, unlike the
        /// dictionary overload, which never stores an empty list.
        /// </summary>
        public static ResultMessage InvalidResult(string message, IList<ValidErrors> errors)
        {
            if (string.IsNullOrWhiteSpace(message)) message = "请求数据无效！";
            return new ResultMessage()
            {
                ServerStatus = BRINELIO.Common.ServerStatus.Succeed,
                Status = StatusCode.Invalid,
                Message = message,
                Errors = errors
            };
        }

        /// <summary>
        /// Wraps one field and one message into a single-item Errors list; field and errorMessage
        /// are not checked, so null values are stored as they are.
        /// </summary>
        public static ResultMessage InvalidResult(string message, string field, string errorMessage)
        {
            if (string.IsNullOrWhiteSpace(message)) message = "请求数据无效！";
            return new ResultMessage()
            {
                ServerStatus = BRINELIO.Common.ServerStatus.Succeed,
                Status = StatusCode.Invalid,
                Message = message,
                Errors = new List<ValidErrors>(){
                     new ValidErrors(){
                     Field = field,
                     ErrorMessages = new List<string>(){errorMessage}
                }}
            };
        }

        /// <summary>
        /// For example {"Name": "required", "Code": " "} gives one ValidErrors for Name with one
        /// message, and a null or empty dictionary leaves Errors null.
        /// </summary>
        public static ResultMessage InvalidResult(string message, IDictionary<string, string> errors)
        {
            if (string.IsNullOrWhiteSpace(message)) message = "请求数据无效！";
            List<ValidErrors> validErrors = null;
            if (errors != null && errors.Count > 0)
            {
                foreach (var error in errors)
                {
                    // Entries with a blank key or blank message are dropped; if none are left,
                    // Errors stays null instead of becoming an empty list.
                    if (!string.IsNullOrWhiteSpace(error.Key) && !string.IsNullOrWhiteSpace(error.Value))
                    {
                        if (validErrors == null) validErrors = new List<ValidErrors>();
                        validErrors.Add(new ValidErrors()
                        {
                            Field = error.Key,
                            ErrorMessages = new List<string>() { error.Value }
                        });
                    }

                }
            }
            return new ResultMessage()
            {
                ServerStatus = BRINELIO.Common.ServerStatus.Succeed,
                Status = StatusCode.Invalid,
                Message = message,
                Errors = validErrors
            };
        }

        /// <summary>
        /// Generic counterpart of the list overload, with Data set to default(TData).
        /// </summary>
        public static ResultMessage<TData> InvalidResult<TData>(string message, IList<ValidErrors> errors)
        {
            if (string.IsNullOrWhiteSpace(message)) message = "请求数据无效！";
            return new ResultMessage<TData>()
            {
                ServerStatus = BRINELIO.Common.ServerStatus.Succeed,
                Status = StatusCode.Invalid,
                Message = message,
                Errors = errors,
                Data = default(TData)
            };
        }

        /// <summary>
        /// Generic counterpart of the single-field overload, with Data set to default(TData).
        /// </summary>
        public static ResultMessage<TData> InvalidResult<TData>(string message, string field, string errorMessage)
        {
            if (string.IsNullOrWhiteSpace(message)) message = "请求数据无效！";
            return new ResultMessage<TData>()
            {
                ServerStatus = BRINELIO.Common.ServerStatus.Succeed,
                Status = StatusCode.Invalid,
                Message = message,
                Errors = new List<ValidErrors>(){
                     new ValidErrors(){
                     Field = field,
                     ErrorMessages = new List<string>(){errorMessage}
                }},
                Data = default(TData)
            };
        }

        /// <summary>
        /// Generic counterpart of the dictionary overload; the same filtering of blank keys and
        /// messages applies.
        /// </summary>
        public static ResultMessage<TData> InvalidResult<TData>(string message, IDictionary<string, string> errors)
        {
            if (string.IsNullOrWhiteSpace(message)) message = "请求数据无效！";
            List<ValidErrors> validErrors = null;
            if (errors != null && errors.Count > 0)
            {
                foreach (var error in errors)
                {
                    if (!string.IsNullOrWhiteSpace(error.Key) && !string.IsNullOrWhiteSpace(error.Value))
                    {
                        if (validErrors == null) validErrors = new List<ValidErrors>();
                        validErrors.Add(new ValidErrors()
                        {
                            Field = error.Key,
                            ErrorMessages = new List<string>() { error.Value }
                        });
                    }

                }
            }
            return new ResultMessage<TData>()
            {
                ServerStatus = BRINELIO.Common.ServerStatus.Succeed,
                Status = StatusCode.Invalid,
                Message = message,
                Errors = validErrors,
                Data = default(TData)
            };
        }

        public static ResultMessage InvalidResult(IList<ValidErrors> errors)
        {
            // Passes an empty string, so the default invalid-request text is used.
            return InvalidResult(string.Empty, errors);
        }

        public static ResultMessage<TData> InvalidResult<TData>(IList<ValidErrors> errors)
        {
            // Passes an empty string, so the default invalid-request text is used and Data is
            // default(TData).
            return InvalidResult<TData>(string.Empty, errors);
        }

        /// <summary>
        /// A true result gives SucceedResult(succeedMessage), false gives
        /// FailureResult(failureMessage) with ServerStatus Succeed, and a thrown exception gives
        /// the exception failure with ServerStatus Fail; blank messages fall back to the defaults.
        /// </summary>
        public static async Task<ResultMessage> GetAsync(Func<bool> function, string succeedMessage,
            string failureMessage)
        {
            // The context has to be read here, on the thread that runs the request, before
            // StartNew moves the work elsewhere; every GetAsync overload repeats this capture and
            // restore.
            var current = HttpContext.Current;
            return await Task<ResultMessage>.Factory.StartNew(() =>
            {
                HttpContext.Current = current;
                // Exceptions from the delegate are caught inside the task and turned into results,
                // so the returned task completes normally instead of faulting.
                try
                {
                    var flag = function.Invoke();
                    if (flag)
                        return SucceedResult(succeedMessage);
                    else
                        return FailureResult(failureMessage);
                }
                catch (Exception ex)
                {
                    return FailureResult(ex);
                }
            });
        }

        /// <summary>
        /// Any run of the action that does not throw is reported as success with the default
        /// message.
        /// </summary>
        public static async Task<ResultMessage> GetAsync(Action action)
        {
            var current = HttpContext.Current;
            return await Task<ResultMessage>.Factory.StartNew(() =>
            {
                // HttpContext.Current does not flow to the thread-pool thread that StartNew uses,
                // so it is set again there before the delegate runs.
                HttpContext.Current = current;
                try
                {
                    action.Invoke();
                    return SucceedResult();
                }
                catch (Exception ex)
                {
                    return FailureResult(ex);
                }
            });
        }

        /// <summary>
        /// Every value the function returns, null included, is reported as success with the default
        /// message.
        /// </summary>
        public static async Task<ResultMessage<TData>> GetAsync<TData>(Func<TData> function)
        {
            var current = HttpContext.Current;
            return await Task<ResultMessage<TData>>.Factory.StartNew(() =>
            {
                HttpContext.Current = current;
                try
                {
                    var data = function.Invoke();
                    return SucceedResult<TData>(data);
                }
                catch (Exception ex)
                {
                    return FailureResult<TData>(ex);
                }
            });
        }

        /// <summary>
        /// Unlike the overload above, this one checks the returned value and lets the caller choose
        /// both messages, which fall back to the defaults when blank.
        /// </summary>
        public static async Task<ResultMessage<TData>> GetAsync<TData>(Func<TData> function, string succeedMessage,
            string failureMessage)
        {
            var current = HttpContext.Current;
            return await Task<ResultMessage<TData>>.Factory.StartNew(() =>
            {
                HttpContext.Current = current;
                try
                {
                    var data = function.Invoke();
                    // A null result counts as failure, so for value types, which cannot be null,
                    // this branch never runs.
                    if (data == null)
                        return FailureResult<TData>(failureMessage);
                    else
                        return SucceedResult<TData>(succeedMessage, data);
                }
                catch (Exception ex)
                {
                    return FailureResult<TData>(ex);
                }
            });
        }

        /// <summary>
        /// 转换为ApiResult
        /// </summary>
        /// <returns></returns>
        public ApiResult ToApi()
        {
            // ServerStatus and Url are not copied into the ApiResult.
            return new ApiResult() { Status = this.Status, Message = this.Message, Errors = this.Errors };
        }
        /// <summary>
        /// Copies the status, message and errors together with the given data; ServerStatus and Url
        /// are left out here as in the non-generic ToApi.
        /// </summary>
        public ApiResult<TData> ToApi<TData>(TData data)
        {
            return new ApiResult<TData>() { Status = this.Status, Message = this.Message, Errors = this.Errors, Data = data };
        }
        /// <summary>
        /// Same copy with Data set to default(TData), for a result that carries no payload.
        /// </summary>
        public ApiResult<TData> ToApi<TData>()
        {
            return new ApiResult<TData>() { Status = this.Status, Message = this.Message, Errors = this.Errors, Data=default(TData) };
        }
    }
}
