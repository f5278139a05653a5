using System.Collections.Generic;

namespace BRINELIO.Common
{
    /// <summary>
    /// 对外API的结果（由 ResultMessage.ToApi 生成）
    /// </summary>
    public class ApiResult
    {
        /// <summary>
        /// 操作状态
        /// </summary>
        public StatusCode Status { get; set; }

        /// <summary>
        /// 操作消息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 未通过验证的错误消息列表
        /// </summary>
        public IList<ValidErrors> Errors { get; set; }
    }

    /// <summary>
    /// 带业务数据的对外API结果
    /// </summary>
    public class ApiResult<TData> : ApiResult
    {
        /// <summary>
        /// 业务数据
        /// </summary>
        public TData Data { get; set; }
    }
}
