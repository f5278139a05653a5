/*
 * Hands out log4net loggers by type or by name, running log4net's XML configuration once before
 * the first logger is returned.
 */
#region using

using System;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
#endregion

namespace BRINELIO.Common
{
    /// <summary>
    /// 日志辅助类（基于Log4net组件）
    /// </summary>
    public static class LogHelper
    {
        #region Construct
        /// <summary>
        /// log4net静态配置
        /// </summary>
        static LogHelper()
        {
            // Configure() with no arguments reads the log4net section of the application's
            // configuration file; it runs once per AppDomain, on first use of this class.
            log4net.Config.XmlConfigurator.Configure();
        }
        #endregion

        #region Methods
        /// <summary>
        /// 获取log4net日志帮助类
        /// </summary>
        /// <param name="type">类类型</param>
        /// <returns>日志帮助类</returns>
        public static ILog GetLogger(Type type)
        {
            return LogManager.GetLogger(type);
        }

        /// <summary>
        /// 获取log4net日志帮助类
        /// </summary>
        /// <param name="name">名称</param>
        /// <returns>日志帮助类</returns>
        public static ILog GetLogger(string name)
        {
            return LogManager.GetLogger(name);
        }
        #endregion
    }
}
