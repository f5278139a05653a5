/*
 * Base exception of the framework; BusinessRuleValidationException and DataValidationException
 * derive from it, so one catch covers all three. [Serializable] plus the protected constructor let
 * it be serialized and restored.
 */
using System;
using System.Runtime.Serialization;

namespace Calleren.ClearancePlatform.Framework.Exceptions
{
    /// <summary>
    /// 自定义异常。
    /// </summary>
    [Serializable]
    public class CallerenException : Exception
    {
        public CallerenException() { }
        public CallerenException(string message) : base(message) { }
        public CallerenException(string message, Exception innerException) : base(message, innerException) { }
        protected CallerenException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
