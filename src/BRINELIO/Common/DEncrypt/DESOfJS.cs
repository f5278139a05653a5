/*
 * Encrypts and decrypts strings with DES, or with triple DES when the key is longer than eight
 * characters, and writes the ciphertext as hex text prefixed with "LT". Encrypt runs DES over the
 * text's UTF-16 chars, four to a 64-bit block, and StringToHex writes each output byte as two hex
 * digits. Decrypt reverses this by calling HexToString and then DES in decrypt mode. CreateKeys
 * builds the subkey array, and its length (32 or 96) tells DES whether to make one pass or three.
 * FixNum keeps every intermediate value in signed 32-bit range, and the v masks turn signed right
 * shifts into unsigned 32-bit shifts, so the long arithmetic matches 32-bit bitwise results.
 */
namespace BRINELIO.Common.DEncrypt
{
    using System;
    using System.Configuration;
    using System.Text;

    /// <summary>
    /// 提供与JS加密算法兼容的加密算法
    /// </summary>
    public static class DESOfJS
    {
        /// <summary>
        /// The key of the one-argument overloads, read from the DESOfJSKey setting.
        /// </summary>
        private static readonly string defaultKey = ConfigurationManager.AppSettings["DESOfJSKey"];
        /// <summary>
        /// Uses defaultKey; when the DESOfJSKey setting is absent or blank, the result is an empty
        /// string.
        /// </summary>
        public static string Encrypt(string Text)
        {
            return Encrypt(Text, defaultKey);
        }

        /// <summary>
        /// Trims the key, encrypts Text without chaining and with NUL padding (the DES defaults),
        /// and hex-encodes the result. Example: an empty Text makes no blocks, so the result is
        /// just "LT". "abcde" (5 chars) reads chars 0-3 and then 4-7, which gives 16 output bytes,
        /// so the result is "LT" plus 32 hex digits. A null Text is not checked here and throws
        /// inside DES.
        /// </summary>
        public static string Encrypt(string Text, string sKey)
        {
            if (string.IsNullOrWhiteSpace(sKey))
                return string.Empty;
            return StringToHex(DES(sKey.Trim(), Text, true));
        }

        /// <summary>
        /// Uses defaultKey; returns null when that setting is absent or blank.
        /// </summary>
        public static string Decrypt(string Text)
        {
            return Decrypt(Text, defaultKey);
        }

        /// <summary>
        /// Parses the hex back into byte-valued chars and runs DES in decrypt mode with the trimmed
        /// key, which must match the key used to encrypt. Blank Text or a blank key yields null,
        /// whereas Encrypt yields an empty string for a blank key. Malformed hex throws from
        /// HexToString, outside DES's logging.
        /// </summary>
        public static string Decrypt(string Text, string sKey)
        {
            if (string.IsNullOrWhiteSpace(Text) || string.IsNullOrWhiteSpace(sKey))
                return null;
            return DES(sKey.Trim(), HexToString(Text), false);
        }
        #region Private Helper
        /// <summary>
        /// Block routine shared by both directions. The message is packed into 64-bit blocks held
        /// as two 32-bit halves. Each block goes through the initial bit exchanges, 16 rounds per
        /// key set and the reverse exchanges, and the result is appended as chars. mode selects
        /// chaining with the 8-char iv. padding selects what is appended before reading: 0 is eight
        /// NULs, 1 is eight copies of the pad-length char, 2 is eight spaces. Encrypt and Decrypt
        /// in this class use the defaults.
        /// </summary>
        private static string DES(string key, string message, bool encrypt, bool mode = false, string iv = "", int padding = 0)
        {
            string str = null;
            try
            {
                // Round lookup tables: each one is indexed by a 6-bit slice of the key-mixed right
                // half, and the ORed entries form the round output.
                long[] spfunction1 = { 16843776L, 0L, 65536L, 16843780L, 16842756L, 66564L, 4L, 65536L, 1024L, 16843776L, 16843780L, 1024L, 16778244L, 16842756L, 16777216L, 4L, 1028L, 16778240L, 16778240L, 66560L, 66560L, 16842752L, 16842752L, 16778244L, 65540L, 16777220L, 16777220L, 65540L, 0L, 1028L, 66564L, 16777216L, 65536L, 16843780L, 4L, 16842752L, 16843776L, 16777216L, 16777216L, 1024L, 16842756L, 65536L, 66560L, 16777220L, 1024L, 4L, 16778244L, 66564L, 16843780L, 65540L, 16842752L, 16778244L, 16777220L, 1028L, 66564L, 16843776L, 1028L, 16778240L, 16778240L, 0L, 65540L, 66560L, 0L, 16842756L };
                long[] spfunction2 = { -2146402272L, -2147450880L, 32768L, 1081376L, 1048576L, 32L, -2146435040L, -2147450848L, -2147483616L, -2146402272L, -2146402304L, -2147483648L, -2147450880L, 1048576L, 32L, -2146435040L, 1081344L, 1048608L, -2147450848L, 0L, -2147483648L, 32768L, 1081376L, -2146435072L, 1048608L, -2147483616L, 0L, 1081344L, 32800L, -2146402304L, -2146435072L, 32800L, 0L, 1081376L, -2146435040L, 1048576L, -2147450848L, -2146435072L, -2146402304L, 32768L, -2146435072L, -2147450880L, 32L, -2146402272L, 1081376L, 32L, 32768L, -2147483648L, 32800L, -2146402304L, 1048576L, -2147483616L, 1048608L, -2147450848L, -2147483616L, 1048608L, 1081344L, 0L, -2147450880L, 32800L, -2147483648L, -2146435040L, -2146402272L, 1081344L };
                long[] spfunction3 = { 520L, 134349312L, 0L, 134348808L, 134218240L, 0L, 131592L, 134218240L, 131080L, 134217736L, 134217736L, 131072L, 134349320L, 131080L, 134348800L, 520L, 134217728L, 8L, 134349312L, 512L, 131584L, 134348800L, 134348808L, 131592L, 134218248L, 131584L, 131072L, 134218248L, 8L, 134349320L, 512L, 134217728L, 134349312L, 134217728L, 131080L, 520L, 131072L, 134349312L, 134218240L, 0L, 512L, 131080L, 134349320L, 134218240L, 134217736L, 512L, 0L, 134348808L, 134218248L, 131072L, 134217728L, 134349320L, 8L, 131592L, 131584L, 134217736L, 134348800L, 134218248L, 520L, 134348800L, 131592L, 8L, 134348808L, 131584L };
                long[] spfunction4 = { 8396801L, 8321L, 8321L, 128L, 8396928L, 8388737L, 8388609L, 8193L, 0L, 8396800L, 8396800L, 8396929L, 129L, 0L, 8388736L, 8388609L, 1L, 8192L, 8388608L, 8396801L, 128L, 8388608L, 8193L, 8320L, 8388737L, 1L, 8320L, 8388736L, 8192L, 8396928L, 8396929L, 129L, 8388736L, 8388609L, 8396800L, 8396929L, 129L, 0L, 0L, 8396800L, 8320L, 8388736L, 8388737L, 1L, 8396801L, 8321L, 8321L, 128L, 8396929L, 129L, 1L, 8192L, 8388609L, 8193L, 8396928L, 8388737L, 8193L, 8320L, 8388608L, 8396801L, 128L, 8388608L, 8192L, 8396928L };
                long[] spfunction5 = { 256L, 34078976L, 34078720L, 1107296512L, 524288L, 256L, 1073741824L, 34078720L, 1074266368L, 524288L, 33554688L, 1074266368L, 1107296512L, 1107820544L, 524544L, 1073741824L, 33554432L, 1074266112L, 1074266112L, 0L, 1073742080L, 1107820800L, 1107820800L, 33554688L, 1107820544L, 1073742080L, 0L, 1107296256L, 34078976L, 33554432L, 1107296256L, 524544L, 524288L, 1107296512L, 256L, 33554432L, 1073741824L, 34078720L, 1107296512L, 1074266368L, 33554688L, 1073741824L, 1107820544L, 34078976L, 1074266368L, 256L, 33554432L, 1107820544L, 1107820800L, 524544L, 1107296256L, 1107820800L, 34078720L, 0L, 1074266112L, 1107296256L, 524544L, 33554688L, 1073742080L, 524288L, 0L, 1074266112L, 34078976L, 1073742080L };
                long[] spfunction6 = { 536870928L, 541065216L, 16384L, 541081616L, 541065216L, 16L, 541081616L, 4194304L, 536887296L, 4210704L, 4194304L, 536870928L, 4194320L, 536887296L, 536870912L, 16400L, 0L, 4194320L, 536887312L, 16384L, 4210688L, 536887312L, 16L, 541065232L, 541065232L, 0L, 4210704L, 541081600L, 16400L, 4210688L, 541081600L, 536870912L, 536887296L, 16L, 541065232L, 4210688L, 541081616L, 4194304L, 16400L, 536870928L, 4194304L, 536887296L, 536870912L, 16400L, 536870928L, 541081616L, 4210688L, 541065216L, 4210704L, 541081600L, 0L, 541065232L, 16L, 16384L, 541065216L, 4210704L, 16384L, 4194320L, 536887312L, 0L, 541081600L, 536870912L, 4194320L, 536887312L };
                long[] spfunction7 = { 2097152L, 69206018L, 67110914L, 0L, 2048L, 67110914L, 2099202L, 69208064L, 69208066L, 2097152L, 0L, 67108866L, 2L, 67108864L, 69206018L, 2050L, 67110912L, 2099202L, 2097154L, 67110912L, 67108866L, 69206016L, 69208064L, 2097154L, 69206016L, 2048L, 2050L, 69208066L, 2099200L, 2L, 67108864L, 2099200L, 67108864L, 2099200L, 2097152L, 67110914L, 67110914L, 69206018L, 69206018L, 2L, 2097154L, 67108864L, 67110912L, 2097152L, 69208064L, 2050L, 2099202L, 69208064L, 2050L, 67108866L, 69208066L, 69206016L, 2099200L, 0L, 2L, 69208066L, 0L, 2099202L, 69206016L, 2048L, 67108866L, 67110912L, 2048L, 2097154L };
                long[] spfunction8 = { 268439616L, 4096L, 262144L, 268701760L, 268435456L, 268439616L, 64L, 268435456L, 262208L, 268697600L, 268701760L, 266240L, 268701696L, 266304L, 4096L, 64L, 268697600L, 268435520L, 268439552L, 4160L, 266240L, 262208L, 268697664L, 268701696L, 4160L, 0L, 0L, 268697664L, 268435520L, 268439552L, 266304L, 262144L, 266304L, 262144L, 268701696L, 4096L, 64L, 268697664L, 4096L, 266304L, 268439552L, 64L, 268435520L, 268697600L, 268697664L, 268435456L, 262144L, 268439616L, 0L, 268701760L, 262208L, 268435520L, 268697600L, 268439552L, 268439616L, 0L, 268701760L, 266240L, 266240L, 4160L, 4160L, 262208L, 268435456L, 268701696L };
                // v[k] equals 2^(32-k)-1, so (x >> k) & v[k] acts as an unsigned 32-bit right
                // shift of a value held as signed 32-bit. Example: x = -1 and k = 4 give
                // 0x0FFFFFFF.
                long[] v = { 4294967295L, 2147483647L, 1073741823L, 536870911L, 268435455L, 134217727L, 67108863L, 33554431L, 16777215L, 8388607L, 4194303L, 2097151L, 1048575L, 524287L, 262143L, 131071L, 65535L, 32767L, 16383L, 8191L, 4095L, 2047L, 1023L, 511L, 255L, 127L, 63L, 31L, 15L, 7L, 3L, 1L, 0L };
                long[] keys = CreateKeys(key);
                int j = 0;
                // len is taken before padding, so the loop below stops at the real input; the
                // padding only fills out the last partial block.
                int len = message.Length;
                int chunk = 0;
                // CreateKeys returns 32 subkeys for one key set or 96 for three; 3 means one pass
                // through looping, and 9 means three passes.
                int iterations = keys.Length == 32 ? 3 : 9;
                long cbcLeft = 0L, cbcLeft2 = 0L, cbcRight = 0L, cbcRight2 = 0L, right = 0L;
                int[] looping;
                if (iterations == 3)
                {
                    // Each triple is start, end and step over subkey indexes, which are used two
                    // at a time. Encryption walks 0,2,...,30 and decryption walks 30,28,...,0, so
                    // the two directions use the same subkeys in opposite order.
                    looping = encrypt ? new int[] { 0, 32, 2 } : new int[]{ 30, -2, -2 };
                }
                else
                {
                    // Three passes. Encryption runs indexes 0-30 upward, then 62-32 downward, then
                    // 64-94 upward. Decryption runs the mirror order: 94-64 downward, 32-62
                    // upward, 30-0 downward.
                    looping = encrypt ? new int[] { 0, 32, 2, 62, 30, -2, 64, 96, 2 } : new int[] { 94, 62, -2, 32, 64, 2, 30, -2, -2 };
                }
                // Every branch adds eight chars, so the reads in a final partial block stay inside
                // the string.
                if (padding == 2)
                    message += "        ";
                else if (padding == 1)
                {
                    // Example: len 5 gives pad char 3. len 16 gives 8, and only in that case len
                    // grows by 8, so a whole extra block of pad chars is processed.
                    char piece = (char)(8 - (len % 8));
                    message = message + piece + piece + piece + piece + piece + piece + piece + piece;
                    if (piece == 8)
                        len += 8;
                }
                else
                    message = message + "\0\0\0\0\0\0\0\0";
                string cipher = string.Empty;
                str = string.Empty;
                if (mode)
                {
                    // Chaining setup: the first eight iv chars form the two chain halves, then j
                    // is reset so that message reading starts at 0. An iv shorter than eight chars
                    // throws here.
                    cbcLeft = (Convert.ToInt64(Convert.ToChar(iv[j++])) << 0x18 | Convert.ToInt64(Convert.ToChar(iv[j++])) << 0x10 | Convert.ToInt64(Convert.ToChar(iv[j++])) << 8 | Convert.ToInt64(Convert.ToChar(iv[j++])));
                    cbcLeft = FixNum(cbcLeft);
                    cbcRight = (Convert.ToInt64(Convert.ToChar(iv[j++])) << 0x18 | Convert.ToInt64(Convert.ToChar(iv[j++])) << 0x10 | Convert.ToInt64(Convert.ToChar(iv[j++])) << 8 | Convert.ToInt64(Convert.ToChar(iv[j++])));
                    cbcRight = FixNum(cbcRight);
                    j = 0;
                }
                // Each pass consumes one 64-bit block; j advances by 4 when encrypting and by 8
                // when decrypting.
                while (j < len)
                {
                    long left;
                    if (encrypt)
                    {
                        // Encryption treats the text as UTF-16: two 16-bit chars fill each 32-bit
                        // half.
                        left = (Convert.ToInt64(Convert.ToChar(message[j++])) << 0x10 | Convert.ToInt64(Convert.ToChar(message[j++])));
                        left = FixNum(left);
                        right = (Convert.ToInt64(Convert.ToChar(message[j++])) << 0x10 | Convert.ToInt64(Convert.ToChar(message[j++])));
                        right = FixNum(right);
                    }
                    else
                    {
                        // Decryption input comes from HexToString with one byte per char, so four
                        // chars fill each half.
                        left = (Convert.ToInt64(Convert.ToChar(message[j++])) << 0x18 | Convert.ToInt64(Convert.ToChar(message[j++])) << 0x10 | Convert.ToInt64(Convert.ToChar(message[j++])) << 8 | Convert.ToInt64(Convert.ToChar(message[j++])));
                        left = FixNum(left);
                        right = (Convert.ToInt64(Convert.ToChar(message[j++])) << 0x18 | Convert.ToInt64(Convert.ToChar(message[j++])) << 0x10 | Convert.ToInt64(Convert.ToChar(message[j++])) << 8 | Convert.ToInt64(Convert.ToChar(message[j++])));
                        right = FixNum(right);
                    }
                    if (mode)
                    {
                        if (encrypt)
                        {
                            // Chained encryption XORs the plaintext block with the previous
                            // ciphertext block, or with the iv for the first block.
                            left ^= cbcLeft;
                            left = FixNum(left);
                            right ^= cbcRight;
                            right = FixNum(right);
                        }
                        else
                        {
                            // Chained decryption keeps the previous chain value for the XOR after
                            // decryption and remembers this ciphertext block for the next one.
                            cbcLeft2 = cbcLeft;
                            cbcRight2 = cbcRight;
                            cbcLeft = left;
                            cbcRight = right;
                        }
                    }
                    long temp = 0L;
                    // Initial bit exchanges. Each temp/XOR triple swaps the bits selected by the
                    // mask between the two halves at the shift distance. FixNum then returns both
                    // halves to signed 32-bit range.
                    temp = ((left >> 4 & v[4]) ^ right) & 0xf0f0f0fL;
                    right ^= temp;
                    left ^= temp << 4;
                    left = FixNum(left);
                    right = FixNum(right);
                    temp = (((left >> 0x10 & v[0x10]) ^ right) & 65535L);
                    right ^= temp;
                    left ^= temp << 0x10;
                    left = FixNum(left);
                    right = FixNum(right);
                    temp = ((right >> 2 & v[2]) ^ left) & 858993459L;
                    left ^= temp;
                    right ^= temp << 2;
                    left = FixNum(left);
                    right = FixNum(right);
                    temp = ((right >> 8 & v[8]) ^ left) & 16711935L;
                    left ^= temp;
                    right ^= temp << 8;
                    left = FixNum(left);
                    right = FixNum(right);
                    temp = ((left >> 1 & v[1]) ^ right) & 1431655765L;
                    right ^= temp;
                    left ^= temp << 1;
                    left = FixNum(left);
                    right = FixNum(right);
                    // Rotates both halves left by one bit; the unsigned shift by 31 brings the top
                    // bit round to bit 0.
                    left = left << 1 | (left >> 0x1f & v[0x1f]);
                    right = right << 1 | (right >> 0x1f & v[0x1f]);
                    left = FixNum(left);
                    right = FixNum(right);
                    int n = 0;
                    // Runs once when iterations is 3 and three times when it is 9, with n stepping
                    // through looping one triple at a time.
                    while (n <= iterations - 3)
                    {
                        for (int loop1 = looping[n + 1], loop2 = looping[n + 2], k = looping[n]; k != loop1; k += loop2)
                        {
                            // fval pairs the right half with the even subkey, and fval1 pairs the
                            // right half rotated right by 4 with the odd subkey. Eight 6-bit
                            // slices of the two index the tables, and the combined value is XORed
                            // into the old left half while the halves swap.
                            long fval = right ^ keys[k];
                            long fval1 = ((right >> 4 & v[4]) | right << 28) ^ keys[k + 1];
                            temp = left;
                            left = right;
                            right = temp ^ (spfunction2[(fval >> 0x18 & v[0x18]) & 0x3fL] | spfunction4[(fval >> 0x10 & v[0x10]) & 0x3fL] | spfunction6[(fval >> 8 & v[8]) & 0x3fL] | spfunction8[(fval & v[0]) & 0x3fL] | spfunction1[(fval1 >> 0x18 & v[0x18]) & 0x3fL] | spfunction3[(fval1 >> 0x10 & v[0x10]) & 0x3fL] | spfunction5[(fval1 >> 8 & v[8]) & 0x3fL] | spfunction7[(fval1 & v[0]) & 0x3fL]);
                        }
                        // Undoes the last swap of the pass, so the next pass or the final
                        // exchanges get the halves in the order they expect.
                        temp = left;
                        left = right;
                        right = temp;
                        n += 3;
                    }
                    // Rotates right by one to reverse the earlier left rotation, then repeats the
                    // initial exchanges in reverse order to undo them.
                    left = ((left >> 1 & v[1]) | FixNum(left << 0x1f));
                    right = ((right >> 1 & v[1]) | FixNum(right << 0x1f));
                    temp = (((left >> 1 & v[1]) ^ right) & 1431655765L);
                    right ^= temp;
                    left ^= FixNum(temp << 1);
                    temp = (((right >> 8 & v[8]) ^ left) & 16711935L);
                    left ^= temp;
                    right ^= FixNum(temp << 8);
                    temp = (((right >> 2 & v[2]) ^ left) & 858993459L);
                    left ^= temp;
                    right ^= FixNum(temp << 2);
                    temp = (((left >> 0x10 & v[0x10]) ^ right) & 65535L);
                    right ^= temp;
                    left ^= FixNum(temp << 0x10);
                    temp = (((left >> 4 & v[4]) ^ right) & 0xf0f0f0fL);
                    right ^= temp;
                    left ^= FixNum(temp << 4);
                    if (mode)
                    {
                        if (encrypt)
                        {
                            // Chained encryption: this ciphertext block becomes the chain value
                            // for the next block.
                            cbcLeft = left;
                            cbcRight = right;
                        }
                        else
                        {
                            // Chained decryption: XOR with the previous ciphertext block restores
                            // the plaintext.
                            left ^= cbcLeft2;
                            right ^= cbcRight2;
                        }
                    }
                    if (encrypt)
                    {
                        // Encryption emits eight chars, each holding one byte (0-255), most
                        // significant first; StringToHex later turns each one into two hex digits.
                        cipher = cipher + Convert.ToChar(Convert.ToInt64((left >> 0x18 & v[0x18]))) + Convert.ToChar(Convert.ToInt64((left >> 0x10 & v[0x10] & 255L))) + Convert.ToChar(Convert.ToInt64((left >> 8 & v[8] & 255L))) + Convert.ToChar(Convert.ToInt64((left & 255L))) + Convert.ToChar(Convert.ToInt64((right >> 0x18 & v[0x18]))) + Convert.ToChar(Convert.ToInt64((right >> 0x10 & v[0x10] & 255L))) + Convert.ToChar(Convert.ToInt64((right >> 8 & v[8] & 255L))) + Convert.ToChar(Convert.ToInt64((right & 255L)));
                    }
                    else
                    {
                        // Decryption rebuilds 16-bit chars. Zero values are dropped, which removes
                        // the NUL padding but also removes any NUL chars that were in the original
                        // text.
                        long val = (left >> 0x10 & v[0x10] & 65535L);
                        if (val != 0L)
                            cipher += (char)(val);
                        val = (left & 65535L);
                        if (val != 0L)
                            cipher += (char)(val);
                        val = (right >> 0x10 & v[0x10] & 65535L);
                        if (val != 0L)
                            cipher += (char)(val);
                        val = (right & 65535L);
                        if (val != 0L)
                            cipher += (char)(val);
                    }
                    // Output collects in cipher and moves into str whenever the counter reaches
                    // 512. The final result is the same either way, because the remainder is
                    // appended after the loop.
                    int step = encrypt ? 0x10 : 8;
                    chunk += step;
                    if (chunk == 512)
                    {
                        str += cipher;
                        cipher = string.Empty;
                        chunk = 0;
                    }
                }
                str += cipher;
            }
            catch (Exception ex)
            {
                // Failures such as a short iv or a null message are passed to Logger.LogException
                // and rethrown.
                Logger.LogException(ex);
                throw ex;
            }
            return str;
        }

        /// <summary>
        /// Builds 16 pairs of 32-bit subkey words for each 8-char key block. A key of up to eight
        /// chars gives one block and a longer key gives three. The key is padded with NULs to 24
        /// chars. Example: "abc" yields one set from "abc" plus five NULs. A 10-char key yields
        /// three sets from chars 0-7, 8-15 and 16-23, partly NUL. Chars past index 23 are never
        /// read.
        /// </summary>
        private static long[] CreateKeys(string key)
        {
            // Lookup tables indexed by 4-bit slices of the rotated halves; the ORed entries of
            // seven tables form each subkey word.
            long[] pc2bytes0 = { 0L, 4L, 536870912L, 536870916L, 65536L, 65540L, 536936448L, 536936452L, 512L, 516L, 536871424L, 536871428L, 66048L, 66052L, 536936960L, 536936964L };
            long[] pc2bytes1 = { 0L, 1L, 1048576L, 1048577L, 67108864L, 67108865L, 68157440L, 68157441L, 256L, 257L, 1048832L, 1048833L, 67109120L, 67109121L, 68157696L, 68157697L };
            long[] pc2bytes2 = { 0L, 8L, 2048L, 2056L, 16777216L, 16777224L, 16779264L, 16779272L, 0L, 8L, 2048L, 2056L, 16777216L, 16777224L, 16779264L, 16779272L };
            long[] pc2bytes3 = { 0L, 2097152L, 134217728L, 136314880L, 8192L, 2105344L, 134225920L, 136323072L, 131072L, 2228224L, 134348800L, 136445952L, 139264L, 2236416L, 134356992L, 136454144L };
            long[] pc2bytes4 = { 0L, 262144L, 16L, 262160L, 0L, 262144L, 16L, 262160L, 4096L, 266240L, 4112L, 266256L, 4096L, 266240L, 4112L, 266256L };
            long[] pc2bytes5 = { 0L, 1024L, 32L, 1056L, 0L, 1024L, 32L, 1056L, 33554432L, 33555456L, 33554464L, 33555488L, 33554432L, 33555456L, 33554464L, 33555488L };
            long[] pc2bytes6 = { 0L, 268435456L, 524288L, 268959744L, 2L, 268435458L, 524290L, 268959746L, 0L, 268435456L, 524288L, 268959744L, 2L, 268435458L, 524290L, 268959746L };
            long[] pc2bytes7 = { 0L, 65536L, 2048L, 67584L, 536870912L, 536936448L, 536872960L, 536938496L, 131072L, 196608L, 133120L, 198656L, 537001984L, 537067520L, 537004032L, 537069568L };
            long[] pc2bytes8 = { 0L, 262144L, 0L, 262144L, 2L, 262146L, 2L, 262146L, 33554432L, 33816576L, 33554432L, 33816576L, 33554434L, 33816578L, 33554434L, 33816578L };
            long[] pc2bytes9 = { 0L, 268435456L, 8L, 268435464L, 0L, 268435456L, 8L, 268435464L, 1024L, 268436480L, 1032L, 268436488L, 1024L, 268436480L, 1032L, 268436488L };
            long[] pc2bytes10 = { 0L, 32L, 0L, 32L, 1048576L, 1048608L, 1048576L, 1048608L, 8192L, 8224L, 8192L, 8224L, 1056768L, 1056800L, 1056768L, 1056800L };
            long[] pc2bytes11 = { 0L, 16777216L, 512L, 16777728L, 2097152L, 18874368L, 2097664L, 18874880L, 67108864L, 83886080L, 67109376L, 83886592L, 69206016L, 85983232L, 69206528L, 85983744L };
            long[] pc2bytes12 = { 0L, 4096L, 134217728L, 134221824L, 524288L, 528384L, 134742016L, 134746112L, 16L, 4112L, 134217744L, 134221840L, 524304L, 528400L, 134742032L, 134746128L };
            long[] pc2bytes13 = { 0L, 4L, 256L, 260L, 0L, 4L, 256L, 260L, 1L, 5L, 257L, 261L, 1L, 5L, 257L, 261L };
            long[] v = { 4294967295L, 2147483647L, 1073741823L, 536870911L, 268435455L, 134217727L, 67108863L, 33554431L, 16777215L, 8388607L, 4194303L, 2097151L, 1048575L, 524287L, 262143L, 131071L, 65535L, 32767L, 16383L, 8191L, 4095L, 2047L, 1023L, 511L, 255L, 127L, 63L, 31L, 15L, 7L, 3L, 1L, 0L };
            int iterations = key.Length > 8 ? 0x3 : 1;
            key = key.PadRight(0x18, '\0');
            // Each set takes 32 words. m keeps counting across sets, so set two starts at 32 and
            // set three at 64, matching the indexes in looping.
            long[] keys = new long[0x20 * iterations];
            try
            {
                int[] shifts = { 0, 0, 1, 1, 1, 1, 1, 1, 0, 1, 1, 1, 1, 1, 1, 0 };
                int j = 0;
                int m = 0;
                int round = 0;
                while (round <= iterations - 1)
                {
                    // Each key char is used as one byte of the 64-bit key block.
                    long left = (Convert.ToInt64(Convert.ToChar(key[j++])) << 0x18 | Convert.ToInt64(Convert.ToChar(key[j++])) << 0x10 | Convert.ToInt64(Convert.ToChar(key[j++])) << 8 | Convert.ToInt64(Convert.ToChar(key[j++])));
                    left = FixNum(left);
                    long right = (Convert.ToInt64(Convert.ToChar(key[j++])) << 0x18 | Convert.ToInt64(Convert.ToChar(key[j++])) << 0x10 | Convert.ToInt64(Convert.ToChar(key[j++])) << 8 | Convert.ToInt64(Convert.ToChar(key[j++])));
                    right = FixNum(right);
                    long temp = 0L;
                    // Uses the same swap-by-mask pattern as DES uses on blocks, here to arrange
                    // the key bits before they are split into the two halves that rotate below.
                    temp = (((left >> 4 & v[4]) ^ right) & 0xf0f0f0fL);
                    right ^= temp;
                    left ^= temp << 4;
                    temp = (((right >> 0x10 & v[0x10]) ^ left) & 65535L);
                    left ^= temp;
                    right ^= temp << 0x10;
                    temp = (((left >> 2 & v[2]) ^ right) & 858993459L);
                    right ^= temp;
                    left ^= temp << 2;
                    temp = (((right >> 0x10 & v[0x10]) ^ left) & 65535L);
                    left ^= temp;
                    right ^= temp << 0x10;
                    temp = (((left >> 1 & v[1]) ^ right) & 1431655765L);
                    right ^= temp;
                    left ^= temp << 1;
                    temp = (((right >> 8 & v[8]) ^ left) & 16711935L);
                    left ^= temp;
                    right ^= temp << 8;
                    right = FixNum(right);
                    temp = (((left >> 1 & v[1]) ^ right) & 1431655765L);
                    right ^= temp;
                    left ^= temp << 1;
                    left = FixNum(left);
                    // Regroups the bits into two working halves; temp holds the new right half
                    // while left is rebuilt from right.
                    temp = FixNum(left << 8) | ((right >> 20 & v[20]) & 240L);
                    left = FixNum(right << 0x18) | FixNum(right << 8) & 16711680L | ((right >> 8 & v[8]) & 65280L) | ((right >> 0x18 & v[0x18]) & 240L);
                    right = temp;
                    int i = 0;
                    // One iteration per shifts entry, 16 in all, and each one yields one subkey
                    // pair.
                    while (i <= shifts.Length - 1)
                    {
                        // An entry of 1 rotates both halves by two bits and 0 rotates them by one;
                        // the bits shifted in from bit 26 or 27 upward complete the rotation.
                        if (shifts[i] > 0)
                        {
                            left = FixNum(left << 2) | ((left >> 0x1a & v[0x1a]));
                            right = FixNum(right << 2) | ((right >> 0x1a & v[0x1a]));
                        }
                        else
                        {
                            left = FixNum(left << 1) | ((left >> 0x1b & v[0x1b]));
                            right = FixNum(right << 1) | ((right >> 0x1b & v[0x1b]));
                        }
                        // Clears bits 1-3. The lookups below read only bits 4 and up, so the low
                        // four bits never affect a subkey.
                        left = left& -15L;
                        right = right & -15L;
                        long lefttem = pc2bytes0[(left >> 0x1c & v[0x1c])] | pc2bytes1[((left >> 0x18 & v[0x18]) & 15L)] | pc2bytes2[((left >> 20 & v[20]) & 15L)] | pc2bytes3[((left >> 0x10 & v[0x10]) & 15L)] | pc2bytes4[((left >> 12 & v[12]) & 15L)] | pc2bytes5[((left >> 8 & v[8]) & 15L)] | pc2bytes6[((left >> 4 & v[4]) & 15L)];
                        long righttem = pc2bytes7[(right >> 0x1c & v[0x1c])] | pc2bytes8[((right >> 0x18 & v[0x18]) & 15L)] | pc2bytes9[((right >> 20 & v[20]) & 15L)] | pc2bytes10[((right >> 0x10 & v[0x10]) & 15L)] | pc2bytes11[((right >> 12 & v[12]) & 15L)] | pc2bytes12[((right >> 8 & v[8]) & 15L)] | pc2bytes13[((right >> 4 & v[4]) & 15L)];
                        // Swaps 16-bit parts: keys[m] takes lefttem with its low 16 bits replaced
                        // by the high 16 bits of righttem, and keys[m+1] takes righttem with its
                        // high 16 bits replaced by the low 16 bits of lefttem.
                        temp = ((righttem >> 0x10 & v[0x10]) ^ lefttem) & 65535L;
                        keys[m] = lefttem ^ temp;
                        keys[m + 1] = righttem ^ FixNum(temp << 0x10);
                        m += 2;
                        i++;
                    }
                    round++;
                }
            }
            catch (Exception ex)
            {
                // Errors are passed to Logger.LogException and rethrown.
                Logger.LogException(ex);
                throw ex;
            }
            return keys;
        }


        /// <summary>
        /// Accepts the form StringToHex produces, in any case: it lowercases the input, skips a
        /// leading "lt" and turns each two-digit pair into one char. Example: "LT4162" gives "Ab".
        /// An odd digit count makes Substring throw, and a non-hex pair makes Convert.ToInt32
        /// throw.
        /// </summary>
        private static string HexToString(string str)
        {
            string result = "";
            str = str.ToLower();
            int i = str.StartsWith("lt") ? 2 : 0;
            while (i < str.Length)
            {
                result += Convert.ToChar(Convert.ToInt32(str.Substring(i, 2), 16)).ToString();
                i += 2;
            }
            return result;
        }

        /// <summary>
        /// Writes each char as two hex digits after an "lt" prefix, then uppercases the whole
        /// string. The digit lookup covers codes 0-255, which is the range DES encryption emits.
        /// Example: chars 0x41 and 0x0F give "LT410F".
        /// </summary>
        private static string StringToHex(string str)
        {
            string strHex = "lt";
            string[] hex = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "a", "b", "c", "d", "e", "f" };
            for (int i = 0; i < str.Length; i ++)
            {
                strHex += hex[Convert.ToInt32(Convert.ToChar(str[i])) >> 4] + hex[Convert.ToInt32(Convert.ToChar(str[i])) & 0xf];
            }
            return strHex.ToUpper();
        }
        #endregion Private Helper
        private static Encoding _encoding = Encoding.UTF8;

        /// <summary>
        /// Wraps a value into signed 32-bit range through its binary text. A non-negative value
        /// below 2^31 has fewer than 32 digits and is returned as is. Otherwise the low 32 bits are
        /// kept, and when bit 31 is set, 32 ones are prepended so the 64-bit parse gives the
        /// negative number. Examples: 2^32 becomes 0, 2147483649 becomes -2147483647, and -1 stays
        /// -1.
        /// </summary>
        private static long FixNum(long tmp)
        {
            string str = Convert.ToString(tmp, 2);
            if (str.Length < 0x20)
                return tmp;
            if (str.Length >= 32)
                str = str.Substring(str.Length - 0x20);
            string str2 = Convert.ToString(0xffffffffL, 2);
            if (str.StartsWith("1"))
                str = str2 + str;
            return Convert.ToInt64(str, 2);
        }
    }
}
