/*
 * Resolves connection strings from the application configuration, with ConnectionString as the
 * usual entry point for the entry named "ConnectionString".
 */
using System;
using System.Configuration;

namespace BRINELIO.Common.DBUtility
{
    /// <summary>
    /// 常量辅助类
    /// </summary>
    public static class PubConstant
    {
        /// <summary>
        /// 主连接字符
        /// </summary>
        public static string ConnectionString
        {
            get { return GetConnectionString("ConnectionString"); }
        }

        /// <summary>
        /// 获取连接字符串
        /// </summary>
        /// <param name="configName"></param>
        /// <returns></returns>
        public static string GetConnectionString(string configName)
        {
            // Lookup order is an appSettings entry with the name, then a connectionStrings entry
            // with the name, then the connectionStrings entry named DefaultConnection; the result
            // stays null if none is found.
            string connectionString = ConfigurationManager.AppSettings[configName];
            if (string.IsNullOrWhiteSpace(connectionString) && ConfigurationManager.ConnectionStrings.Count > 0)
            {
                ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings[configName];
                if (setting == null || string.IsNullOrWhiteSpace(setting.ConnectionString))
                    setting = ConfigurationManager.ConnectionStrings["DefaultConnection"];
                if (setting != null)
                    connectionString = setting.ConnectionString;
            }
            // When ConStringEncrypt is "true" in any letter case, the value found is passed
            // through DESOfJS.Decrypt, so stored values must then be in that encrypted form.
            string ConStringEncrypt = ConfigurationManager.AppSettings["ConStringEncrypt"]; //是否对连接字符串加密
            if (!string.IsNullOrWhiteSpace(ConStringEncrypt) &&
                ConStringEncrypt.Equals("true", StringComparison.OrdinalIgnoreCase))
                connectionString = BRINELIO.Common.DEncrypt.DESOfJS.Decrypt(connectionString);
            return connectionString;
        }
    }
}
