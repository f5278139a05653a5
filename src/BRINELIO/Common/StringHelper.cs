/*
 * Splits on a whole separator and keeps empty pieces: "a::b::" split on "::" gives "a", "b" and
 * "".
 */
using System;

namespace BRINELIO.Common
{
    /// <summary>
    /// 字符串辅助类
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// 按整个分隔字符串拆分
        /// </summary>
        public static string[] SplitString(string source, string separator)
        {
            return source.Split(new[] { separator }, StringSplitOptions.None);
        }
    }
}
