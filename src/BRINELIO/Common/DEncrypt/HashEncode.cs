/*
 * Produces SHA-512 digests written as decimal byte values, each followed by the letter O, either
 * of a given string or of a fresh random number. GetSecurity passes GetRandomValue's output to
 * HashEncoding, so each call hashes a newly drawn number.
 */
using System;
using System.Security.Cryptography;
namespace BRINELIO.Common.DEncrypt
{
    public class HashEncode
    {
        public HashEncode()
        {

        }
        /// <summary>/// 获取加密结果/// </summary>
        public static string GetSecurity()
        {
            return HashEncoding(GetRandomValue());
        }
        /// <summary>/// 获取一个随机的数/// </summary>
        public static string GetRandomValue()
        {
            byte[] buffer = new byte[4];
            using (RNGCryptoServiceProvider seed = new RNGCryptoServiceProvider())
            {
                seed.GetBytes(buffer);
            }
            // The uint modulo int.MaxValue - 1 gives 0 to 2147483645, and the +1 moves this to 1
            // to 2147483646, so the cast to int never overflows.
            int value = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)(int.MaxValue - 1)) + 1;
            return value.ToString();
        }
        /// <summary>/// 加密/// </summary>
        public static string HashEncoding(string Security)
        {
            byte[] result;
            System.Text.UnicodeEncoding objEncoding =
               new System.Text.UnicodeEncoding();
            // UnicodeEncoding with its defaults gives UTF-16 little-endian bytes, two per char, so
            // the digest differs from one taken over UTF-8 bytes. A null Security throws here.
            byte[] bytes = objEncoding.GetBytes(Security);
            System.Security.Cryptography.SHA512Managed sha =
               new System.Security.Cryptography.SHA512Managed();
            result = sha.ComputeHash(bytes);

            Security ="";
            // The 64 digest bytes become 64 decimal numbers, each ending in O; bytes 7 and 255,
            // for example, begin "7O255O". The output length varies with the byte values.
            foreach (var by in result) {
                Security += by+"O";
            }
            return Security;
        }

    }

}
