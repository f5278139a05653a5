using System;

namespace BRINELIO.Common
{
    /// <summary>
    /// 异常日志
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// 以 Error 级别记录异常（经 LogHelper 由 log4net 输出）
        /// </summary>
        public static void LogException(Exception exception)
        {
            LogHelper.GetLogger(typeof(Logger)).Error(exception.Message, exception);
        }
    }
}
