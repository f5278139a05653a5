using System;
using System.Runtime.Serialization;

namespace Calleren.ClearancePlatform.Framework.Exceptions
{
    /// <summary>
    /// 关系数据库验证异常。
    /// </summary>
    [Serializable]
    public class DataValidationException : CallerenException
    {
        /// <summary>
        /// Derives from CallerenException, so a CallerenException handler catches it too. The
        /// protected constructor supports deserialization.
        /// </summary>
        public DataValidationException() { }
        public DataValidationException(string message) : base(message) { }
        public DataValidationException(string message, Exception innerException) : base(message, innerException) { }
        protected DataValidationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
