/*
 * Wraps business data of type TData in the response envelope from the non-generic ResultMessage
 * base class. Each static factory funnels into one of the base class's generic factories, so every
 * result kind (success, existing data, nonexistent data, unauthorized, failure, invalid) is built
 * in one place and only typed here. The GetAsync helpers run a data-producing delegate on a
 * thread-pool task and turn its return value or exception into a success or failure result. ToApi
 * copies the envelope into an ApiResult for external callers. SearchCondition is a separate
 * carrier for keyword, time-range, sort and paging parameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BRINELIO.Common
{
    /// <summary>
    /// 客户端返回的消息结构，提供给web api
    /// </summary>
    /// <typeparam name="TData">返回Data的数据类型</typeparam>
    public class ResultMessage<TData> : ResultMessage
    {
        /// <summary>
        /// Backing field for Data, which the getter may fill lazily; default(TData) is null for
        /// reference types and zero or empty for value types.
        /// </summary>
        private TData _data = default(TData);

        /// <summary>
        /// 构造函数
        /// </summary>
        public ResultMessage()
        {
            _data = default(TData);
        }

        #region Properties

        ///<summary>
        ///获取或设置返回的业务数据
        ///</summary>
        [DisplayName("返回业务数据")]
        [DataMember(Name = "Data", Order = 3)]
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public TData Data
        {
            get
            {
                // Lazy creation applies only when TData's direct base type is one of the two
                // listed types and nothing has been assigned, so in that case readers get an
                // instance instead of null. Activator.CreateInstance needs a public parameterless
                // constructor and throws otherwise; note that the getter itself writes to _data.
                if ((typeof(TData).BaseType == typeof(System.Collections.IEnumerator) || typeof(TData).BaseType == typeof(IPagedList)) && _data == null)
                    _data = Activator.CreateInstance<TData>();
                return _data;
            }
            set { _data = value; }
        }
        #endregion


        #region Public Methods
        /// <summary>
        /// 生成一个成功的消息结构并设置提示
        /// </summary>
        /// <param name="message">提示信息</param>
        /// <param name="data">返回的数据</param>
        /// <returns></returns>
        public static new ResultMessage<TData> SucceedResult(string message, TData data)
        {
            // Delegates to the inherited generic factory, so the base class decides how status and
            // message are set.
            return SucceedResult<TData>(message, data);
        }

        /// <summary>
        /// 生成一个成功的消息结构
        /// </summary>
        /// <param name="data">返回的数据</param>
        /// <returns></returns>
        public static new ResultMessage<TData> SucceedResult(TData data)
        {
            // An empty string, not null, stands in for the missing message in every
            // parameterless-message overload here.
            return SucceedResult(string.Empty, data);
        }

        /// <summary>
        /// 生成一个数据已存在的消息结构
        /// </summary>
        /// <param name="data">返回的数据</param>
        /// <returns></returns>
        public static new ResultMessage<TData> ExistDataResult(TData data)
        {
            return ExistDataResult(string.Empty, data);
        }

        /// <summary>
        /// 生成一个数据已存在的消息结构
        /// </summary>
        /// <param name="message">提示信息</param>
        /// <param name="data">返回的数据</param>
        public static new ResultMessage<TData> ExistDataResult(string message, TData data)
        {
            return ExistDataResult<TData>(message, data);
        }

        /// <summary>
        /// 生成一个数据不存在的消息结构
        /// </summary>
        /// <param name="message">提示信息</param>
        public static new ResultMessage<TData> NonexistenceResult(string message)
        {
            // With no data supplied, Data stays default(TData) unless the lazy rule in the Data
            // getter later replaces it.
            return NonexistenceResult(message, default(TData));
        }

        /// <summary>
        /// 生成一个数据不存在的消息结构
        /// </summary>
        /// <param name="message">提示信息</param>
        /// <param name="data">返回的数据</param>
        public static new ResultMessage<TData> NonexistenceResult(string message, TData data)
        {
            return ResultMessage.NonexistenceResult<TData>(message, data);
        }

        /// <summary>
        /// 生成一个未授权的消息结构
        /// </summary>
        /// <param name="message">提示信息</param>
        public static new ResultMessage<TData> UnauthorizedResult(string message)
        {
            return ResultMessage.UnauthorizedResult<TData>(message);
        }

        /// <summary>
        /// 生成一个未授权的消息结构
        /// </summary>
        public static new ResultMessage<TData> UnauthorizedResult()
        {
            return ResultMessage.UnauthorizedResult<TData>();
        }

        /// <summary>
        /// 生成一个处理失败的消息结构
        /// </summary>
        /// <param name="message">提示信息</param>
        public static new ResultMessage<TData> FailureResult(string message)
        {
            // Same default-data pattern as NonexistenceResult(string).
            return FailureResult<TData>(message, default(TData));
        }

        /// <summary>
        /// 生成一个处理失败的消息结构
        /// </summary>
        /// <param name="message">提示信息</param>
        /// <param name="data">返回的数据</param>
        public static new ResultMessage<TData> FailureResult(string message, TData data)
        {
            return ResultMessage.FailureResult<TData>(message, data);
        }

        /// <summary>
        /// 返回失败的消息结果
        /// </summary>
        /// <param name="exception">返回的异常</param>
        public static new ResultMessage<TData> FailureResult(Exception exception)
        {
            // The full exception is logged before the message is chosen, so the log keeps details
            // that the client never sees.
            Logger.LogException(exception);
            string message = string.Empty;
            // Only BrinelioException text reaches the client; any other exception is replaced by
            // DefaultExceptionMessage so its details stay in the log.
            if (exception is BrinelioException)
                message = exception.Message;
            else
                message = DefaultExceptionMessage;
            // The result is built through the string overload first, then ServerStatus is
            // overwritten with Fail, whatever that overload set.
            var result=FailureResult(message);
            result.ServerStatus= ServerStatus.Fail;
            return result;
        }

        /// <summary>
        /// 生成一个处理失败的消息结构
        /// </summary>
        public static new ResultMessage<TData> FailureResult()
        {
            return FailureResult(string.Empty);
        }

        /// <summary>
        /// 不合法请求数据的消息结构
        /// </summary>
        /// <param name="message">提示信息</param>
        /// <param name="errors">验证错误的数据集合</param>
        public static new ResultMessage<TData> InvalidResult(string message, IList<ValidErrors> errors)
        {
            return InvalidResult<TData>(message, errors);
        }

        /// <summary>
        /// 不合法请求数据的消息结构
        /// </summary>
        /// <param name="errors">验证错误的数据集合</param>
        public static new ResultMessage<TData> InvalidResult(IList<ValidErrors> errors)
        {
            return InvalidResult<TData>(string.Empty, errors);
        }

        /// <summary>
        /// Convenience overload for a single invalid field with its error text, passed straight to
        /// the base generic factory.
        /// </summary>
        public static new ResultMessage<TData> InvalidResult(string message, string field,
            string errorMessage)
        {
            return InvalidResult<TData>(message, field, errorMessage);
        }

        /// <summary>
        /// 不合法请求数据的消息结构
        /// </summary>
        /// <param name="message">提示信息</param>
        /// <param name="errors">验证错误的数据集合</param>
        public static new ResultMessage<TData> InvalidResult(string message, IDictionary<string, string> errors)
        {
            return ResultMessage.InvalidResult<TData>(message, errors);
        }

        /// <summary>
        /// 异步执行，用于避免阻塞Web服务器的线程池进程（后台调用）
        /// </summary>
        /// <param name="function">需要操作的业务数据</param>
        /// <returns>完整的业务数据结果</returns>
        public static async Task<ResultMessage<TData>> GetAsync(Func<TData> function)
        {
            // HttpContext.Current belongs to the request thread. It is captured here so the task,
            // which runs on a thread-pool thread, can restore it at the start of the lambda.
            HttpContext httpContext = HttpContext.Current;
            return await Task<ResultMessage<TData>>.Factory.StartNew(() =>
            {
                HttpContext.Current = httpContext;
                try
                {
                    // Any exception from the delegate is caught and becomes a failure result, so
                    // the returned task completes normally instead of faulting.
                    var data = function.Invoke();
                    return ResultMessage.SucceedResult<TData>(data);
                }
                catch (Exception ex)
                {
                    // This calls the base class's exception overload, not the
                    // FailureResult(Exception) declared above in this class.
                    return ResultMessage.FailureResult<TData>(ex);
                }
            });
        }

        /// <summary>
        /// 异步执行，用于避免阻塞Web服务器的线程池进程
        /// </summary>
        /// <param name="function">需要操作的业务数据</param>
        /// <param name="succeedMessage">成功时的消息</param>
        /// <param name="failureMessage">失败时的消息</param>
        /// <returns>完整的业务数据结果</returns>
        public static async Task<ResultMessage<TData>> GetAsync(Func<TData> function, string succeedMessage,
            string failureMessage)
        {
            HttpContext httpContext = HttpContext.Current;
            return await Task<ResultMessage<TData>>.Factory.StartNew(() =>
            {
                HttpContext.Current = httpContext;
                try
                {
                    var data = function.Invoke();
                    // A null return counts as failure and uses failureMessage. For a non-nullable
                    // value type TData the comparison is always true, so only an exception
                    // produces failure.
                    return data != null ? SucceedResult(succeedMessage, data) : ResultMessage.FailureResult<TData>(failureMessage);
                }
                catch (Exception ex)
                {
                    return ResultMessage.FailureResult<TData>(ex);
                }
            });
        }

        /// <summary>
        /// 转换为对外API的结果
        /// </summary>
        /// <returns></returns>
        public ApiResult<TData> ToApi()
        {
            // Data is read through its getter, so the lazy-creation rule applies to the copied
            // value. ServerStatus is not part of the copy.
            return new ApiResult<TData>() { Status = this.Status, Message = this.Message, Errors = this.Errors, Data = this.Data };
        }
        #endregion



    }

    /// <summary>
    /// Plain query parameters with no validation: PageIndex and PageSize default to 0, and
    /// StartTime and EndTime may be null independently.
    /// </summary>
    public class SearchCondition
    {
        /// <summary>
        /// 关键字
        /// </summary>
        [DisplayName("关键字")]
        public string Keyword { get; set; }	
        /// <summary>
        /// 起始时间
        /// </summary>
        [DisplayName("开始时间")]
        public DateTime? StartTime { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        [DisplayName("排序")]
        public string Sort { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        [DisplayName("结束时间")]
        public DateTime? EndTime { get; set; }
        /// <summary>
        /// 当前页码
        /// </summary>
        [DisplayName("当前页码")]
        public int PageIndex { get; set; }
        /// <summary>
        /// 大小
        /// </summary>
        [DisplayName("每页显示的数据大小")]
        public int PageSize { get; set; }
        /// <summary>
        /// 是否是导出
        /// </summary>
        [DisplayName("是否是导出")]
        public bool IsExport { get; set; }
    }
}
