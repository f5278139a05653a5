/*
 * Complement flips all bits, in place, of each byte at a position listed in ComplementIndexs,
 * skipping positions past the end. It returns the same array, or null for null. Applying it twice
 * restores the input; DeflateJsonFormatter runs it before inflating a body.
 */
namespace Calleren.ClearancePlatform.Framework.HttpClients
{
    public class Constant
    {
        internal static readonly int[] ComplementIndexs = new[]
        {
            0, 2, 4, 5, 8, 10, 11, 12, 15, 17, 18, 19, 24,
            26, 29, 50, 55, 69, 80, 81
        };

        public static byte[] Complement(byte[] bytes)
        {
            if (bytes != null)
            {
                foreach (var complementIndex in ComplementIndexs)
                {
                    if (bytes.Length > complementIndex) bytes[complementIndex] = (byte)~bytes[complementIndex];
                }
            }
            return bytes;
        }
    }
}
