using System;
using System.Runtime.Serialization;

namespace Calleren.ClearancePlatform.Framework.Exceptions
{
    /// <summary>
    /// 重试异常。
    /// </summary>
    [Serializable]
    public class RetryException : Exception
    {
        /// <summary>
        /// Derives from Exception rather than CallerenException, so handlers for CallerenException
        /// let it pass.
        /// </summary>
        public RetryException() { }
        public RetryException(string message) : base(message) { }
        public RetryException(string message, Exception innerException) : base(message, innerException) { }
        protected RetryException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
