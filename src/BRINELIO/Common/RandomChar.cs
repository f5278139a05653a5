/*
 * Builds random strings of digits and mixed-case ASCII letters, one character per call to Next,
 * all drawn from a single shared Random.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace BRINELIO.Common
{
    /// <summary>
    /// 随机字符串
    /// </summary>
    public class RandomChar
    {
        /// <summary>
        /// One Random is shared by every caller. System.Random is not thread-safe, so Next runs
        /// under a lock.
        /// </summary>
        static Random random = new Random();

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static char Next()
        {
            char result;
            int value = random.Next();
            // random.Next() is non-negative, so value falls in 0–35. Then 0–9 plus 48 gives
            // '0'–'9' and 10–35 plus 55 gives 'A'–'Z', so 12 becomes 'C'.
            value %= 36;
            if (value < 10)
            {
                value += 48;
            }
            else
            {
                value += 55;
            }
            result = (char)value;
            // A coin flip lowercases about half the letters; ToLower leaves digits unchanged.
            if (random.Next(0, 2) == 0)
            {
                result = char.ToLower(result);
            }
            return result;
        }

        public static string GetRandomString(int length)
        {
            length = Math.Abs(length);
            char[] chars = new char[length];
            for (int i = 0; i < length; i++)
            {
                chars[i] = Next();
            }
            return new string(chars);
        }
    }
}
