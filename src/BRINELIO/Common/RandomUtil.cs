/*
 * Generates random strings from a pattern: '*' stands for a digit or a capital letter, '#' for a
 * digit and '$' for a capital letter, while any other character is copied unchanged. The static
 * helpers build all-'#', all-'*' or all-'$' patterns; GenerateOrderId uses its own Random.
 */
using System;

namespace BRINELIO.Common
{
    /// <summary>
    /// 随机数生成类
    /// </summary>
    public class RandomUtil
    {
        private string _pattern;
        private string _output;
        private Random _rnd;

        public RandomUtil(string strin)
        {
            _rnd = new Random(Guid.NewGuid().GetHashCode());
            this._pattern = strin;
        }

        private string GetOneRandomNum(string format)
        {
            switch (format)
            {
                case "*":
                    // '*' first draws 0–35 and then a fresh digit or letter, so about 10 in 36
                    // positions are digits; adding 65 to 0–25 gives only 'A'–'Z'.
                    var c = _rnd.Next(36);
                    if (c < 10)
                        return _rnd.Next(10).ToString();
                    else
                        return Convert.ToChar(_rnd.Next(26) + 65).ToString();
                case "#":
                    return _rnd.Next(10).ToString();
                case "$":
                    return Convert.ToChar(_rnd.Next(26) + 65).ToString();
                default:
                    return format;
            }
        }

        public string GetRandomNum()
        {
            // Resetting _output lets one instance produce several strings from the same pattern;
            // "AB-##" yields "AB-" followed by two digits.
            _output = string.Empty;
            for (int i = 0; i < this._pattern.Length; i++)
            {
                _output += this.GetOneRandomNum(_pattern[i].ToString());
            }
            return _output;
        }

        /// <summary>
        /// 随机取数字
        /// </summary>
        /// <param name="Length"></param>
        public static string GetRandomNum(int Length)
        {
            // PadLeft on an empty string yields Length copies of the mark, so 4 gives "####".
            RandomUtil randomUtil = new RandomUtil(string.Empty.PadLeft(Length, '#'));
            return randomUtil.GetRandomNum();
        }

        /// <summary>
        /// 随机取得字母和数字组合的字符串
        /// </summary>
        /// <param name="Length"></param>
        /// <returns></returns>
        public static string GetRandom(int Length)
        {
            RandomUtil randomUtil = new RandomUtil(string.Empty.PadLeft(Length, '*'));
            return randomUtil.GetRandomNum();
        }

        /// <summary>
        /// 随机生成字母
        /// </summary>
        /// <param name="Length"></param>
        /// <returns></returns>
        public static string GetRandomLetter(int Length)
        {
            RandomUtil randomUtil = new RandomUtil(string.Empty.PadLeft(Length, '$'));
            return randomUtil.GetRandomNum();
        }

        /// <summary>
        /// 生成订单ID
        /// </summary>
        /// <returns></returns>
        public static string GenerateOrderId()
        {
            string output = string.Empty;
            Random rnd = new Random(Guid.NewGuid().GetHashCode());
            for (int i = 0; i < 7; i++)
            {
                int r = rnd.Next();
                // Next() is non-negative, so r % 10 + '0' is always a digit character. The result
                // is the local date as yyyyMMdd plus seven digits, 15 characters in all.
                output += Convert.ToChar(r % 10 + '0');
            }
            return DateTime.Now.ToString("yyyyMMdd") + output;
        }
    }
}
