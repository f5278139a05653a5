/*
 * Business error carrying only a message, which its one constructor requires.
 */
using System;

namespace BRINELIO.Common
{
    /// <summary>
    /// 业务异常，其消息会原样返回给调用方（见 ResultMessage.FailureResult）
    /// </summary>
    [Serializable]
    public class BrinelioException : Exception
    {
        public BrinelioException(string message) : base(message) { }
    }
}
