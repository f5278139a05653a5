using System;
using System.Runtime.Serialization;

namespace Calleren.ClearancePlatform.Framework.Exceptions
{
    /// <summary>
    /// 业务规则验证异常。
    /// </summary>
    [Serializable]
    public class BusinessRuleValidationException : CallerenException
    {
        /// <summary>
        /// Derives from CallerenException, so a handler for CallerenException also catches it. The
        /// protected constructor supports [Serializable] round trips.
        /// </summary>
        public BusinessRuleValidationException() { }
        public BusinessRuleValidationException(string message) : base(message) { }
        public BusinessRuleValidationException(string message, Exception innerException) : base(message, innerException) { }
        protected BusinessRuleValidationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
