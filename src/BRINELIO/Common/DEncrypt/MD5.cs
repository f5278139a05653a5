/*
 * Computes an MD5 digest of a string's UTF-8 bytes and returns it as 32 uppercase hex digits.
 */
namespace BRINELIO.Common.DEncrypt
{
    using System;
    using System.Security.Cryptography;
    using System.Text;

    public class MD5
    {
        private static readonly System.Security.Cryptography.MD5 md5Hash = System.Security.Cryptography.MD5.Create();
        public MD5()
        {

        }
        public static string Encrypt(string Text)
        {
            // Null, empty or whitespace input gives an empty string rather than a digest.
            if (string.IsNullOrWhiteSpace(Text)) return string.Empty;
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(Text);
            byte[] hashedBytes = null;
            using (System.Security.Cryptography.MD5 md5Hash = System.Security.Cryptography.MD5.Create())
            {
                hashedBytes = md5Hash.ComputeHash(bytes);
            }
            if (hashedBytes == null || hashedBytes.Length == 0) throw new Exception("MD5 加密时异常");
            StringBuilder sb = new StringBuilder();
            foreach (byte t in hashedBytes)
            {
                // Each of the 16 digest bytes becomes two lowercase hex digits, which are
                // uppercased at the end; byte 0x0A becomes "0a" and then "0A".
                sb.Append(t.ToString("x2"));
            }
            return sb.ToString().ToUpper();
        }
    }
}
