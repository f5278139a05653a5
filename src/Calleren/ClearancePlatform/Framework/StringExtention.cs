/*
 * String helpers that shorten text for display, mask phone numbers and names, add a trailing
 * slash, and throw DataValidationException for blank input. The four transforming helpers return
 * null input unchanged. CheckStrIsNull treats null as blank.
 */
using Calleren.ClearancePlatform.Framework.Exceptions;
using System;

namespace Calleren.ClearancePlatform.Framework
{
    public static class StringExtention
    {
        /// <summary>
        /// 对字符串进行切片，如果长度小于切片长度，返回本身
        /// </summary>
        /// <param name="self"></param>
        /// <param name="charCount"></param>
        /// <param name="ellipse"></param>
        /// <returns></returns>
        public static string Ellipse(this string self, int charCount, string ellipse = "...")
        {
            if (self == null)
            {
                return null;
            }

            if (self.Length <= charCount)
            {
                return self;
            }

            // The result is exactly charCount long including the ellipsis; for example,
            // "abcdefghij" with 6 gives "abc...". A charCount shorter than the ellipsis gives
            // Substring a negative length, which throws ArgumentOutOfRangeException.
            return string.Format("{0}{1}", self.Substring(0, charCount - ellipse.Length), ellipse);
        }

        /// <summary>
        /// 将电话号码中间分割（13888888888 => 138****8888）
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static string ToMaskedPhone(this string self)
        {
            if (self == null || self.Length != 11)
            {
                return self;
            }

            // Only strings of exactly 11 characters are masked: the first 3 and last 4 are kept.
            return string.Format("{0}****{1}", self.Substring(0, 3), self.Substring(7, 4));
        }

        /// <summary>
        /// 将名字打码（张三丰 => 张先生）
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static string ToMaskedName(this string self)
        {
            if (self == null || self.Length <= 1)
            {
                return self;
            }

            // Keeps only the first character and appends 先生. Names of length 0 or 1 are returned
            // unchanged.
            return string.Format("{0}先生", self.Substring(0, 1));
        }

        /// <summary>
        /// 如果字符串不是以 / 结尾的，就将字符串以 / 连接起来
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static string AppendSlashIfNotHave(this string self)
        {
            if (self == null || self.EndsWith("/"))
            {
                return self;
            }

            return string.Format("{0}/", self);
        }

        /// <summary>
        /// 判断字符串是否为空，为空添加指定异常字符串
        /// </summary>
        /// <param name="self"></param>
        /// <param name="exStr"></param>
        public static void CheckStrIsNull(this string self, string exStr)
        {
            if (string.IsNullOrWhiteSpace(self))
                throw new DataValidationException(exStr);
        }
    }
}
