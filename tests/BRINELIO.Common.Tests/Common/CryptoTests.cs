/*
 * Pins the behaviour of the DESOfJS cipher, the project's MD5 helper and HashEncode. It uses round
 * trips, fixed expected values, and a rebuild of the cipher text with the framework's own DES and
 * TripleDES providers. The tests share no state and can run in any order.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using BRINELIO.Common.DEncrypt;
using Xunit;

namespace BRINELIO.Common.Tests.Common
{
    public class CryptoTests
    {
        [Fact]
        public void DesOfJsRoundTripsWithTheDefaultAndAGivenKey()
        {
            string cipher = DESOfJS.Encrypt("hello 中文");
            Assert.Matches("^LT[0-9A-F]+$", cipher);
            Assert.Equal("hello 中文", DESOfJS.Decrypt(cipher));
            Assert.Equal("abc", DESOfJS.Decrypt(DESOfJS.Encrypt("abc", "12345678"), "12345678"));
            string tenCharKey = DESOfJS.Encrypt("hello", "1234567890");
            // A key longer than eight characters is expected to act exactly like the same key
            // padded with NUL characters to 24. So 1234567890 works as a 24-character TripleDES
            // key, and decryption with the short key still reads the text back.
            Assert.Equal(DESOfJS.Encrypt("hello", "1234567890".PadRight(24, '\0')), tenCharKey);
            Assert.Equal("hello", DESOfJS.Decrypt(tenCharKey, "1234567890"));
        }

        [Fact]
        public void DesOfJsIsStandardDesOverUtf16Text()
        {
            foreach (string key in new[] { "12345678", "abcdefghijklmnopqrstuvwx" })
            {
                // Eight-character keys give an eight-byte DES key and longer ones a 24-byte
                // TripleDES key, one ASCII byte per character. The expected cipher text is built
                // from these and compared after the LT prefix and upper-case hex.
                var des = key.Length > 8 ? (SymmetricAlgorithm)new TripleDESCryptoServiceProvider() : new DESCryptoServiceProvider();
                des.Key = Encoding.ASCII.GetBytes(key);
                des.Mode = CipherMode.ECB;
                // No padding works here only because the twelve characters of hello world! become
                // 24 UTF-16 big-endian bytes, exactly three eight-byte blocks.
                des.Padding = PaddingMode.None;
                byte[] plain = Encoding.BigEndianUnicode.GetBytes("hello world!");
                byte[] expected = des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                Assert.Equal("LT" + BitConverter.ToString(expected).Replace("-", ""), DESOfJS.Encrypt("hello world!", key));
            }
        }

        [Fact]
        public void DesOfJsBlankInputs()
        {
            Assert.Equal(string.Empty, DESOfJS.Encrypt("x", " "));
            Assert.Null(DESOfJS.Decrypt(""));
        }

        [Fact]
        public void Md5AndHashEncode()
        {
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", BRINELIO.Common.DEncrypt.MD5.Encrypt("abc"));
            // An empty input gives an empty string, not the digest of zero bytes.
            Assert.Equal(string.Empty, BRINELIO.Common.DEncrypt.MD5.Encrypt(""));
            Assert.Equal(HashEncode.HashEncoding("abc"), HashEncode.HashEncoding("abc"));
            Assert.NotEqual(HashEncode.HashEncoding("abc"), HashEncode.HashEncoding("abd"));
        }
    }
}
